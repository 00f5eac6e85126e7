using Redux.action;
using System;
using System.Collections.Generic;
namespace Redux {
  public delegate ReduxAction Dispatcher(ReduxAction action);
  public delegate T HandleAction<T>(ReduxAction action, T state);
  public delegate void HandleState<T>(T state);
  public delegate Func<Dispatcher, Dispatcher> Middleware<T>(T state);
  public class Redux<T> {
    private T state;
    private HandleAction<T>[] reducers;
    private List<HandleState<T>> observers;
    private Dispatcher dispatcher;

    // Set the current state
    private void SetState(T state) {
      this.state = state;
      // Observers run in subscription order; one added during notification is also called in this
      // same pass.
      for (var i=0; i< this.observers.Count; i++) {
          this.observers[i](this.state);
      }
    }
    // Apply the given middleware
    private Dispatcher ApplyMiddleware(Middleware<T>[] middleware) {
      Dispatcher dispatcher = this.InnerDispatch;
      for (var i=0;i<middleware.Length;i++) {
          // Each middleware wraps the dispatcher built so far, so the last one given runs first.
          // It sees the state at construction time, not the live state.
          dispatcher = middleware[i](state)(dispatcher);
      }
      return dispatcher;
    }
    // Set up a new Redux store
    public Redux(HandleAction<T> reducer, T initialState, params Middleware<T>[] middleware) {
      this.reducers = new HandleAction<T>[]{ reducer };
      this.observers = new List<HandleState<T>>(5);
      this.state = initialState;
      // Middleware is applied last because ApplyMiddleware reads the state; moving this earlier
      // would pass middleware a default state.
      this.dispatcher = ApplyMiddleware(middleware);
    }
    // Set up a new Redux store
    public Redux(HandleAction<T>[] reducers, T initialState, params Middleware<T>[] middleware) {
      this.reducers = reducers;
      this.observers = new List<HandleState<T>>(5);
      this.state= initialState;
      this.dispatcher = ApplyMiddleware(middleware);
    }
    // Get current state
    public T GetState() {
      return this.state;
    }
    // Subscribe to state changes
    public void Subscribe(HandleState<T> method) {
      this.observers.Add(method);
    }
    // Dispatch a new action state change
    public void Dispatch(ReduxAction action) {
      // The return value of the chain is discarded here.
      this.dispatcher(action);
    }
    // Dispatch to the Reducers of state change
    private ReduxAction InnerDispatch(ReduxAction action) {
      for (var i=0; i<this.reducers.Length;i++) {
         // Each reducer reads the state left by the one before it, so reducer order matters and
         // subscribers fire once per reducer, not once per dispatch.
         T state = this.reducers[i](action, this.GetState());
         this.SetState(state);
      }
      return action;
    }
  }
}
