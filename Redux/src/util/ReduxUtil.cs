using Redux.action;
namespace Redux.util {
  public static class ReduxUtil<T> {
    // Create a new Redux state
    public static Redux<T> CreateStore(T initialState, params HandleAction<T>[] reducers) {
      // With no reducers the store never changes state and never notifies subscribers.
      return new Redux<T>(ReduxUtil<T>.CombineReducers(reducers), initialState);
    }
    // Create a new Redux state
    public static Redux<T> CreateStore(T initialState, HandleAction<T> reducers, params Middleware<T>[] middleware) {
      // The single reducer becomes a one-element array through the params overload.
      return new Redux<T>(ReduxUtil<T>.CombineReducers(reducers), initialState, middleware);
    }
    // Create a new Redux state
    public static Redux<T> CreateStore(T initialState, HandleAction<T>[] reducers, params Middleware<T>[] middleware) {
      return new Redux<T>(ReduxUtil<T>.CombineReducers(reducers), initialState, middleware);
    }
    // Copy the array of reducers
    public static HandleAction<T>[] CombineReducers(params HandleAction<T>[] reducers) {
      // Returns a new array, so later changes to the caller's array do not reach the store. A null
      // reducers array throws here.
      HandleAction<T>[] result = new HandleAction<T>[reducers.Length];
      for (var i=0; i<reducers.Length; i++) {
          result[i] = reducers[i];
      }
      return result;
    }
  }
}
