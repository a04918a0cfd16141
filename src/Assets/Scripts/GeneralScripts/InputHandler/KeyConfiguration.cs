/*
 * Maps action names to Unity KeyCodes and reads those keys through Unity's Input class.
 * Configuration keeps a list of Key entries, and each lookup walks that list linearly by name.
 * AddKey refuses a new entry whose name or code is already present. Failed lookups and rejected
 * changes log a warning and return, instead of throwing. ReadKey resolves a name to its code and
 * asks Input whether the key is held, was pressed this frame, or was released this frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InputHandler
{
    public enum KeyDirection
    {
        Default,
        Down,
        Up
    }

    /// <summary>
    /// Named binding whose name and code can be changed in place through the static setters.
    /// </summary>
    public class Key
    {
        private string name;
        private KeyCode key_code;

        public Key(string name, KeyCode key_code)
        {
            this.name = name;
            this.key_code = key_code;
        }



        public static string GetName(Key key)
        {
            return key.name;
        }

        public static KeyCode GetKeyCode(Key key)
        {
            return key.key_code;
        }

        public static void SetName(Key key, string name)
        {
            key.name = name;
        }

        public static void SetKeyCode(Key key, KeyCode key_code)
        {
            key.key_code = key_code;
        }
    }

    public class Configuration
    {
        /// <summary>
        /// Names and codes stay unique only while entries are added through AddKey.
        /// </summary>
        private List<Key> key_list;



        public Configuration()
        {
            key_list = new List<Key>();
        }

        /// <summary>
        /// Stores the caller's list reference rather than a copy and does not check it for
        /// duplicate names or codes.
        /// </summary>
        public Configuration(List<Key> key_list)
        {
            this.key_list = key_list;
        }



        /// <summary>
        /// Returns the live list, so edits made through it skip the duplicate checks in AddKey.
        /// </summary>
        public static List<Key> RetrieveKeyList(Configuration config)
        {
            return config.key_list;
        }



        /// <summary>
        /// Returns the first key whose name matches by ordinal, case-sensitive string equality, or
        /// an empty Option when no key matches, including when the list is empty.
        /// </summary>
        public static Option<Key> FindKeyWithName(Configuration config, string name)
        {
            foreach (Key key in config.key_list)
            {
                if (Key.GetName(key) == name)
                {
                    return new Option<Key>(key);
                }
            }
            return new Option<Key>();
        }

        public static bool CheckKeyCodeExists(Configuration config, KeyCode key_code)
        {
            foreach (Key key in config.key_list)
            {
                if (Key.GetKeyCode(key) == key_code)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool CheckKeyNameExists(Configuration config, string name)
        {
            foreach (Key key in config.key_list)
            {
                if (Key.GetName(key) == name)
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// The code is checked before the name, so when both clash only the KeyCode warning is
        /// logged and the list is left unchanged.
        /// </summary>
        public static void AddKey(Configuration config, string key_name, KeyCode key_code)
        {
            if (CheckKeyCodeExists(config, key_code))
            {
                Debug.LogWarning("Error: Function AddKey, could not add key. KeyCode already exists.");
                return;
            }
            if (CheckKeyNameExists(config, key_name))
            {
                Debug.LogWarning("Error: Function AddKey, could not add key. Key name already exists.");
                return;
            }
            config.key_list.Add(new Key(key_name, key_code));
        }

        /// <summary>
        /// List.Remove here removes the exact Key object found by name, matched by reference
        /// because Key does not override Equals.
        /// </summary>
        public static void RemoveKey(Configuration config, string key_name)
        {
            Option<Key> key = FindKeyWithName(config, key_name);
            switch (Option<Key>.RetrieveState(key))
            {
                case Option<Key>.OptionState.None:
                    Debug.LogWarning("Error: Function RemoveKey, key name provided was not found");
                    break;
                case Option<Key>.OptionState.Some:
                    config.key_list.Remove(Option<Key>.RetrieveData(key));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Changes the bound code in place. Unlike AddKey, it does not check whether another name
        /// already uses replacement_code.
        /// </summary>
        public static void ModifyKeyCode(Configuration config, string key_name, KeyCode replacement_code)
        {
            Option<Key> key_opt = FindKeyWithName(config, key_name);
            switch(Option<Key>.RetrieveState(key_opt))
            {
                case Option<Key>.OptionState.None: 
                    Debug.LogWarning("Error: Function ModifyKeyCode, key name provided was not found");
                    break;
                case Option<Key>.OptionState.Some:
                    Key key = Option<Key>.RetrieveData(key_opt);
                    Key.SetKeyCode(key, replacement_code);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Default returns true on every frame the key is held, Down only on the frame it goes
        /// down, and Up only on the frame it is released. Down and Up therefore need to be polled
        /// each frame, for example from Update. An unknown name logs a warning and reads as false.
        /// </summary>
        public static bool ReadKey(Configuration config, string key_name, KeyDirection read_key_state)
        {
            Option<Key> key_opt = Configuration.FindKeyWithName(config, key_name);
            switch (Option<Key>.RetrieveState(key_opt))
            {
                case Option<Key>.OptionState.None:
                    Debug.LogWarning("Error: Function ReadKey, key name provided was not found.");
                    return false;
                case Option<Key>.OptionState.Some:
                    KeyCode key_code = Key.GetKeyCode(Option<Key>.RetrieveData(key_opt));
                    switch (read_key_state)
                    {
                        case KeyDirection.Default:
                            return Input.GetKey(key_code);
                        case KeyDirection.Down:
                            return Input.GetKeyDown(key_code);
                        case KeyDirection.Up:
                            return Input.GetKeyUp(key_code);
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
    }
}
