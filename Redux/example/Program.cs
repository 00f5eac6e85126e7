/*
 * The reducer adds each Add action's Amount to an int store that starts at 0, and a subscriber
 * prints each state it receives: 0 + 2 gives 2, then 2 + 3 gives 5.
 */
using System;
using Redux;
using Redux.action;
using Redux.util;

namespace ReduxExample {
  class Add : ReduxAction {
    public int Amount { get; set; }
  }
  class Program {
    static void Main() {
      HandleAction<int> reducer = (action, state) => state + ((Add)action).Amount;
      Redux<int> store = ReduxUtil<int>.CreateStore(0, reducer);
      store.Subscribe(state => Console.WriteLine("state: " + state));
      store.Dispatch(new Add { Type = "ADD", Amount = 2 });
      store.Dispatch(new Add { Type = "ADD", Amount = 3 });
    }
  }
}
