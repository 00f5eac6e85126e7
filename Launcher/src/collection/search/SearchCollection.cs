/*
 * Loads up to ten search terms from a primary server, then a fallback server, then a local cache
 * file. Whichever reply is used becomes the new cache, and the list is filled on the dispatcher
 * thread. Network and file work run on the caller's thread; only changes to the collection are
 * queued through the dispatcher, and the same holds for Copy. Any failure before the queued work
 * is swallowed and leaves the list as it was.
 */
using System;
using System.Collections.Immutable;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Media;
using System.Windows.Threading;
using Launcher.src.redux.state;
using Launcher.src.utils;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace Launcher.src.collection.search
{
    public class SearchCollection : ObservableCollection<SearchItem>
    {
        /// <summary>
        /// Thread whose queue runs every change to Items; if it is null, Copy does nothing.
        /// </summary>
        private Dispatcher dispatcher;
        public SearchCollection(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        private void OnChanged(NotifyCollectionChangedAction action)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(action));
        }

        public void GetDatas(string color,string fontColor)
        {
            try
            {
                // When the cache file is missing it is seeded with an empty data array, so the
                // last fallback always has a file to read; an empty array then yields an empty
                // list.
                string path = System.IO.Path.Combine(App.CustomPath,"resources\\search.json");
                if (!File.Exists(path))
                {
                    JObject empty = new JObject();
                    empty.Add("data", new JArray());
                    File.WriteAllText(path,empty.ToString());
                }
                RestClient client = new RestClient(App.BaseUrl);
                // The request asks for ten terms, matching the ten items built below.
                RestRequest request = new RestRequest(string.Format("/collection?type=naver&limit=10&authKey={0}", App.AuthKey), Method.GET);
                IRestResponse response = client.Execute(request);
                // The fallback server is tried when the first reply failed or has no body, so an
                // error body never reaches the cache.
                if (!response.IsSuccessful || response.Content == null || response.Content == string.Empty)
                {
                    client = new RestClient(App.ServerUrl);
                    response = client.Execute(request);
                    if (!response.IsSuccessful || response.Content == null || response.Content == string.Empty)
                    {
                        // When both servers fail, the cached text stands in as the reply and is
                        // written back unchanged below.
                        response.Content = File.ReadAllText(path);
                    }
                }
                File.WriteAllText(path,response.Content);
                // Content that isn't JSON, or a data value that isn't an array, throws into the
                // outer catch; a missing data key gives null, which then fails inside the inner
                // catch.
                JArray terms = (JArray)JsonConvert.DeserializeObject<JObject>(response.Content)["data"];
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        this.Items.Clear();
                        for (int i = 0; i < 5; i++)
                        {
                            // This reads "data" entries 0 to 9; with fewer than ten the indexer
                            // throws and the catch ends the loop with a Reset for what was added.
                            State state = App.Store.GetState();
                            // Each pass adds terms i and i+5. For example, i = 0 adds term 0 with
                            // image key img_01 and term 5 with img_06, so Items ends up in the
                            // order 0,5,1,6,2,7,3,8,4,9.
                            this.Items.Add(new SearchItem
                            {
                                Src = Helper.GetImageFromState(state, $"image:img_{(i + 1):D2}"),
                                Text = terms[i]["text"].ToString(),
                                Color = fontColor
                            });
                            this.Items.Add(new SearchItem
                            {
                                Src = Helper.GetImageFromState(state, $"image:img_{(i + 6):D2}"),
                                Text = terms[i + 5]["text"].ToString(),
                                Color = fontColor
                            });
                        }
                        // One Reset after all the adds, because changes made through Items raise
                        // no events.
                        OnChanged(NotifyCollectionChangedAction.Reset);
                    }
                    catch
                    {
                        OnChanged(NotifyCollectionChangedAction.Reset);
                    }
                }));

            }
            catch { }
        }

        public void Copy(List<SearchItem> datas)
        {
            // The items are added later on the dispatcher thread, so datas is read at that point,
            // not when Copy returns.
            if (this.dispatcher != null)
            {
                this.dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    this.Items.Clear();
                    foreach (SearchItem item in datas)
                    {
                        this.Items.Add(item);
                    }
                    OnChanged(NotifyCollectionChangedAction.Reset);
                }));

            }
        }
    }
}
