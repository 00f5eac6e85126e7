/*
 * Specifies the store built by ReduxUtil<T>.CreateStore. A dispatch passes the action through the
 * middlewares, then runs the reducers in order, each on the state the previous one returned, and
 * notifies subscribers after every reducer. The string state lets each test read the order of
 * reducer runs straight from the result.
 */
using System;
using System.Collections.Generic;
using Redux;
using Redux.action;
using Redux.util;
using Xunit;

namespace Tests.Redux
{
    public class ReduxTests
    {
        private class TestAction : ReduxAction
        {
        }

        /// <summary>
        /// Each reducer appends one letter, so the final state spells out the order in which
        /// reducers ran.
        /// </summary>
        private static readonly HandleAction<string> A = (action, state) => state + "a";
        private static readonly HandleAction<string> B = (action, state) => state + "b";

        [Fact]
        public void DispatchRunsReducersInOrderOnThePreviousState()
        {
            var store = ReduxUtil<string>.CreateStore("", A, B);
            store.Dispatch(new TestAction());
            Assert.Equal("ab", store.GetState());
        }

        [Fact]
        public void SubscribersRunOncePerReducerInOrderWithLateOnesInTheSamePass()
        {
            var store = ReduxUtil<string>.CreateStore("", A, B);
            var log = new List<string>();
            store.Subscribe(state =>
            {
                log.Add("1" + state);
                // The nested subscription is added only during the first notification, and the
                // expected log shows it already runs in that same pass, after the existing
                // subscribers.
                if (log.Count == 1)
                {
                    store.Subscribe(s => log.Add("3" + s));
                }
            });
            store.Subscribe(state => log.Add("2" + state));
            store.Dispatch(new TestAction());
            // Two reducers give two notification rounds: the state is "a" after A and "ab" after
            // B.
            Assert.Equal(new[] { "1a", "2a", "3a", "1ab", "2ab", "3ab" }, log);
        }

        [Fact]
        public void LastMiddlewareRunsFirstWithTheStateAtConstruction()
        {
            var log = new List<string>();
            // Each middleware logs the state it was built with. Both log "x" on the second
            // dispatch although the store then holds "xa", so that state is captured once when the
            // store is created.
            Middleware<string> first = state => next => action => { log.Add("first " + state); return next(action); };
            Middleware<string> second = state => next => action => { log.Add("second " + state); return next(action); };
            var store = ReduxUtil<string>.CreateStore("x", A, first, second);
            store.Dispatch(new TestAction());
            store.Dispatch(new TestAction());
            // The middleware passed last wraps outermost, so its log line comes first on every
            // dispatch.
            Assert.Equal(new[] { "second x", "first x", "second x", "first x" }, log);
            Assert.Equal("xaa", store.GetState());
        }

        [Fact]
        public void CreateStoreOverloads()
        {
            var calls = 0;
            Middleware<string> count = state => next => action => { calls++; return next(action); };

            // No reducers: the state stays and no subscriber runs.
            var empty = ReduxUtil<string>.CreateStore("x");
            empty.Subscribe(state => Assert.Fail("notified"));
            empty.Dispatch(new TestAction());
            Assert.Equal("x", empty.GetState());

            var single = ReduxUtil<string>.CreateStore("x", A, count);
            single.Dispatch(new TestAction());
            Assert.Equal("xa", single.GetState());

            // The counting middleware runs once per dispatch, not once per reducer: the single and
            // array stores each add one call, giving two.
            var array = ReduxUtil<string>.CreateStore("x", new[] { A, B }, count);
            array.Dispatch(new TestAction());
            Assert.Equal("xab", array.GetState());
            Assert.Equal(2, calls);
        }

        [Fact]
        public void CombineReducersCopiesTheArrayAndThrowsOnNull()
        {
            var reducers = new[] { A };
            var store = ReduxUtil<string>.CreateStore("", reducers);
            // Swapping the element after the store exists changes nothing, since the store keeps
            // its own copy of the reducer array.
            reducers[0] = B;
            store.Dispatch(new TestAction());
            Assert.Equal("a", store.GetState());
            // A null array fails with NullReferenceException, not ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => ReduxUtil<string>.CombineReducers(null));
        }
    }
}
