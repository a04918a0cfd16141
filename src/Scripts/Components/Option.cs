/// <summary>
/// Holds either no value or one value of type T, tagged by a state; callers read the state and the
/// value through static accessors that take the option as an argument.
/// </summary>
public class Option<T>
{

  public enum OptionState {
      None,
      Some
  }
  private OptionState state;
  private T data;
  public Option() {
    state = OptionState.None;
  }
  public Option(T data) {
      state = OptionState.Some;
      this.data = data;
  }

  public static OptionState RetrieveState(Option<T> option) {
    return option.state;
  }

  public static T RetrieveData(Option<T> option) {
    return option.data;
  }
}
