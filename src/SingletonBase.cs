/// <summary>
/// Lazily creates one shared T on first Instance access via its parameterless constructor.
/// </summary>
public abstract class SingletonBase<T> where T : new() {
  private static T instance;

  protected SingletonBase() {

  }

  public static T Instance {
    get {
      if (instance == null) {
        instance = new T();
      }
      return instance;
    }
  }
}
