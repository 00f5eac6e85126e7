/*
 * Abstract base for every action that store dispatch hands to reducers.
 */
namespace Redux.action {
  public abstract class ReduxAction {
    /// <summary>
    /// Nothing here assigns it, so it stays null until set.
    /// </summary>
    public string Type {
      get;
      set;
    }
  }
}
