/*
 * Connects .NET event handlers to COM events raised by the object passed to the constructor, which
 * must expose IConnectionPointContainer. Each add_ method looks up the connection point on first
 * use through Init, creates a new sink helper, advises it to get a cookie, stores the cookie and
 * one handler delegate on the sink, and appends the sink to a shared list. The matching remove_
 * method finds the first sink whose field for that event equals the handler, unadvises it, and
 * releases the connection point when that sink was the last one in the list. Dispose unadvises
 * every listed sink and releases the connection point. Each add, remove and Dispose holds a
 * monitor lock on the instance, so calls on one provider run one at a time.
 */
namespace NETVIEWXLib {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Collections;
    
    
    /// <summary>
    /// Implements _DNetViewXEvents_Event as one add/remove pair per event. All pairs share one
    /// connection point and one sink list, so the lifetime of the COM subscription depends on the
    /// total number of sinks across all events, not on any single event.
    /// </summary>
    internal sealed class _DNetViewXEvents_EventProvider : _DNetViewXEvents_Event, IDisposable {
        
        /// <summary>
        /// Set once by the constructor and never cleared, so Init can look the connection point up
        /// again after a full teardown, whether by removal of the last sink or by Dispose.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one _DNetViewXEvents_SinkHelper per successful add call, for every event, in the
        /// order they were added. Remove methods and Dispose read each sink's cookie from here, so
        /// a sink that is not in this list cannot be unadvised by this class.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null until the first add and again after the last sink is removed or Dispose. Non-null
        /// means Init has run and the list exists.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Called only from the add_ methods while they hold the lock, and only when
        /// m_ConnectionPoint is null. It finds the connection point for a fixed interface ID and
        /// creates an empty sink list.
        /// </summary>
        private void Init() {
            IConnectionPoint pConnectionPoint = null;
            // The interface ID is rebuilt from this fixed 16-byte array on every call and passed
            // by reference, as FindConnectionPoint requires.
            Guid tmp = new Guid(new byte[] { 22, 24, 32, 40, 20, 228, 128, 72, 150, 103, 165, 211, 13, 9, 162, 186 });
            // The ComTypes definition of FindConnectionPoint returns void, so a failing HRESULT,
            // for example when the container has no such connection point, comes back as an
            // exception. Init then stops before either field is assigned, m_ConnectionPoint stays
            // null, and the next add retries the lookup.
            m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pConnectionPoint);
            m_ConnectionPoint = pConnectionPoint;
            // A new list on each Init means sinks from before a release are never carried into the
            // new subscription.
            m_aEventSinkHelpers = new ArrayList();
        }
        
        /// <summary>
        /// Subscribes a UserChange handler: the first add of any event triggers Init, then a new
        /// sink is advised and listed. Constructing the provider alone never contacts the COM
        /// object's connection point.
        /// </summary>
        public void add_UserChange(_DNetViewXEvents_UserChangeEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            // Entered before the null check so two threads cannot both see a null connection point
            // and each run Init.
            System.Threading.Monitor.Enter(this);
            try {
                // The test is on m_ConnectionPoint rather than the list because Init assigns the
                // connection point first; once it is non-null, Init has also created the list.
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                // A new sink is made even when other sinks already exist, so every handler gets
                // its own cookie and its own list entry.
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                // Advise registers the sink with the COM source and returns the cookie that
                // identifies this registration; a failure comes back as an exception, so the code
                // after it is skipped.
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                // The cookie is kept on the sink itself rather than in a separate map, so the list
                // alone is enough for remove_UserChange and Dispose to call Unadvise.
                oSink.m_dwCookie = dwCookie;
                oSink.m_UserChangeDelegate = Value;
                // The sink is appended only after Advise succeeded, so every listed sink has a
                // valid cookie.
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                // Runs even when Init or Advise throws, so the lock is never left held; the
                // exception then reaches the caller.
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unsubscribes one UserChange handler. It walks the shared list from index 0, stops at the
        /// first sink whose UserChange field equals Value, unadvises that sink, and tears down the
        /// whole subscription if it was the only sink left.
        /// </summary>
        public void remove_UserChange(_DNetViewXEvents_UserChangeEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                // A null list means nothing is advised, either because no add has run or because
                // the last sink was removed or Dispose ran; the call then does nothing.
                if ((m_aEventSinkHelpers != null)) {
                    // Despite its name, dwAdviseCookie holds the list count taken before any
                    // removal. It bounds the loop and also decides below whether the removed sink
                    // was the last one.
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        // The null test skips sinks whose UserChange field is empty, including
                        // sinks added with a null handler. A null Value never matches because
                        // Delegate.Equals(null) is false. Equality compares target and method, so
                        // a newly built delegate for the same method and object still matches.
                        if ((((tmp.m_UserChangeDelegate != null) 
                                    && (tmp.m_UserChangeDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            // The entry leaves the list before Unadvise is called. If Unadvise
                            // then throws, the sink is already gone from the list and the
                            // exception propagates after the lock is released.
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            // Worked case: with 3 sinks the captured count is 3, so after this
                            // removal 2 remain and the connection point is kept. With 1 sink the
                            // count is 1, the test fails, and the teardown below runs.
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            // Releases this wrapper's reference to the connection point. Both
                            // fields are then set to null, so the next add of any event runs Init
                            // again and gets a fresh connection point and list.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                // Releases the lock on every path, including an early break, a failed Unadvise, or
                // a list with no match.
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a TalkStatus handler. Nothing checks whether the same delegate is already
        /// registered, so adding it twice creates two sinks with two cookies and two list entries.
        /// </summary>
        public void add_TalkStatus(_DNetViewXEvents_TalkStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_TalkStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes only the first matching TalkStatus sink in list order on each call. A handler
        /// that was added twice therefore needs two remove calls before both of its sinks are
        /// unadvised.
        /// </summary>
        public void remove_TalkStatus(_DNetViewXEvents_TalkStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_TalkStatusDelegate != null) 
                                    && (tmp.m_TalkStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a StringMsg handler. If Init throws here, nothing is advised,
        /// m_ConnectionPoint stays null, and the next add of any event repeats the lookup.
        /// </summary>
        public void add_StringMsg(_DNetViewXEvents_StringMsgEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_StringMsgDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Called before any add, or after a full teardown, the list is null, so this returns
        /// without touching the connection point.
        /// </summary>
        public void remove_StringMsg(_DNetViewXEvents_StringMsgEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_StringMsgDelegate != null) 
                                    && (tmp.m_StringMsgDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an Alarm handler. If Advise throws after Init has just succeeded, the list
        /// stays empty but the connection point remains held, and later adds reuse it without
        /// calling Init.
        /// </summary>
        public void add_Alarm(_DNetViewXEvents_AlarmEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_AlarmDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Worked case: the list holds an Alarm sink at index 0 and a TalkStatus sink at index 1.
        /// Removing the Alarm handler captures count 2, removes index 0 and unadvises it; since 2
        /// &gt; 1 it breaks, leaving the TalkStatus sink and the connection point in place.
        /// </summary>
        public void remove_Alarm(_DNetViewXEvents_AlarmEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_AlarmDelegate != null) 
                                    && (tmp.m_AlarmDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ClickSel handler. Sinks for different events share one list and one
        /// connection point; only which delegate field is set, here m_ClickSelDelegate, tells them
        /// apart during removal.
        /// </summary>
        public void add_ClickSel(_DNetViewXEvents_ClickSelEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ClickSelDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removing the last ClickSel handler does not release the connection point while sinks for
        /// other events remain, because the count check looks at the whole list, not at ClickSel
        /// sinks alone.
        /// </summary>
        public void remove_ClickSel(_DNetViewXEvents_ClickSelEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ClickSelDelegate != null) 
                                    && (tmp.m_ClickSelDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a SearchRet handler. The cookie written to the sink is the only record of
        /// this registration, so a SearchRet sink can be unadvised only through the list.
        /// </summary>
        public void add_SearchRet(_DNetViewXEvents_SearchRetEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_SearchRetDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The loop bound is the count taken before any removal. Because the method breaks
        /// immediately after the first match, the loop never reads an index past the shortened
        /// list.
        /// </summary>
        public void remove_SearchRet(_DNetViewXEvents_SearchRetEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_SearchRetDelegate != null) 
                                    && (tmp.m_SearchRetDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an ExOutPutStatus handler. The lock is held across Init, Advise and the list
        /// append, so another thread never sees a connection point whose list does not yet exist.
        /// </summary>
        public void add_ExOutPutStatus(_DNetViewXEvents_ExOutPutStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ExOutPutStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unadvise receives the cookie saved by add_ExOutPutStatus for this exact sink, so other
        /// sinks registered on the same connection point stay advised.
        /// </summary>
        public void remove_ExOutPutStatus(_DNetViewXEvents_ExOutPutStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ExOutPutStatusDelegate != null) 
                                    && (tmp.m_ExOutPutStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a TempNotify handler. After a full teardown this runs Init again, finding a
        /// new connection point through the container that the provider still holds.
        /// </summary>
        public void add_TempNotify(_DNetViewXEvents_TempNotifyEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_TempNotifyDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Worked case: the list holds one TempNotify sink. The count is 1, the sink is removed at
        /// index 0 and unadvised, 1 &gt; 1 is false, so the connection point is released and both
        /// fields become null.
        /// </summary>
        public void remove_TempNotify(_DNetViewXEvents_TempNotifyEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_TempNotifyDelegate != null) 
                                    && (tmp.m_TempNotifyDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a HumNotify handler. The provider only stores the delegate on the sink; it is
        /// the sink object passed to Advise that the COM source is given.
        /// </summary>
        public void add_HumNotify(_DNetViewXEvents_HumNotifyEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_HumNotifyDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matching uses delegate equality, not reference identity, so a separately created
        /// delegate for the same target and method removes the sink that was added earlier.
        /// </summary>
        public void remove_HumNotify(_DNetViewXEvents_HumNotifyEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_HumNotifyDelegate != null) 
                                    && (tmp.m_HumNotifyDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ServerRecordStatus handler. A null Value is still advised and listed;
        /// because remove_ServerRecordStatus skips sinks whose field is null, only Dispose will
        /// unadvise such a sink.
        /// </summary>
        public void add_ServerRecordStatus(_DNetViewXEvents_ServerRecordStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ServerRecordStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// A handler that was never added, or that has already been removed, scans the whole list
        /// without a match and leaves the list and connection point unchanged.
        /// </summary>
        public void remove_ServerRecordStatus(_DNetViewXEvents_ServerRecordStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ServerRecordStatusDelegate != null) 
                                    && (tmp.m_ServerRecordStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a JPEGEvent handler. The monitor is taken on the provider instance itself, so
        /// any other code that locks the same object blocks adds and removes for as long as it
        /// holds the lock.
        /// </summary>
        public void add_JPEGEvent(_DNetViewXEvents_JPEGEventEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_JPEGEventDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Worked case: the list is [JPEGEvent A, JPEGEvent B] and B is removed. Index 0 does not
        /// match, index 1 does, the count is 2 &gt; 1, so the loop breaks with [A] left and still
        /// advised.
        /// </summary>
        public void remove_JPEGEvent(_DNetViewXEvents_JPEGEventEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_JPEGEventDelegate != null) 
                                    && (tmp.m_JPEGEventDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a LinkStatus handler. Whichever add_ method runs first triggers
        /// FindConnectionPoint; all later adds of any event reuse the same connection point until
        /// it is released.
        /// </summary>
        public void add_LinkStatus(_DNetViewXEvents_LinkStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_LinkStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removal of the list entry and the Unadvise call both happen under the lock. The
        /// connection point is released only when the captured count was exactly 1.
        /// </summary>
        public void remove_LinkStatus(_DNetViewXEvents_LinkStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_LinkStatusDelegate != null) 
                                    && (tmp.m_LinkStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a RecordFileNotify handler. The sink instance passed to Advise is the same
        /// object added to the list, so the cookie read later belongs to that registration.
        /// </summary>
        public void add_RecordFileNotify(_DNetViewXEvents_RecordFileNotifyEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_RecordFileNotifyDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// When this call releases the connection point, it also sets the list to null, which makes
        /// every later remove call, for any event, return at the null check until an add runs Init
        /// again.
        /// </summary>
        public void remove_RecordFileNotify(_DNetViewXEvents_RecordFileNotifyEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_RecordFileNotifyDelegate != null) 
                                    && (tmp.m_RecordFileNotifyDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ClientRecordStatus handler. Each successful call grows the shared list by
        /// exactly one entry; a failed call adds nothing.
        /// </summary>
        public void add_ClientRecordStatus(_DNetViewXEvents_ClientRecordStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ClientRecordStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The scan is linear over the sinks of every event, so its cost grows with the total
        /// number of handlers attached to this provider, not just ClientRecordStatus handlers.
        /// </summary>
        public void remove_ClientRecordStatus(_DNetViewXEvents_ClientRecordStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ClientRecordStatusDelegate != null) 
                                    && (tmp.m_ClientRecordStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a JPEGData handler. Exceptions from Init or Advise are not caught here; they
        /// reach the caller after the finally block has released the lock.
        /// </summary>
        public void add_JPEGData(_DNetViewXEvents_JPEGDataEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_JPEGDataDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The dwAdviseCookie &gt; 1 test decides between keeping and releasing the connection
        /// point. For example, a count of 2 before removal means one sink is still advised
        /// afterwards, so nothing else is released.
        /// </summary>
        public void remove_JPEGData(_DNetViewXEvents_JPEGDataEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_JPEGDataDelegate != null) 
                                    && (tmp.m_JPEGDataDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an LButtonDblClk handler. The delegate goes into m_LButtonDblClkDelegate on a
        /// new sink, with the cookie from this Advise stored next to it.
        /// </summary>
        public void add_LButtonDblClk(_DNetViewXEvents_LButtonDblClkEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_LButtonDblClkDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Returns without any change when no listed sink holds an LButtonDblClk delegate equal to
        /// Value.
        /// </summary>
        public void remove_LButtonDblClk(_DNetViewXEvents_LButtonDblClkEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_LButtonDblClkDelegate != null) 
                                    && (tmp.m_LButtonDblClkDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a VideoMaskParam handler. It follows the same order as the other add_
        /// methods: lazy Init, create sink, Advise, store cookie and delegate, then append. Only
        /// the delegate field differs.
        /// </summary>
        public void add_VideoMaskParam(_DNetViewXEvents_VideoMaskParamEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_VideoMaskParamDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Marshal.ReleaseComObject in the teardown releases only this wrapper's reference to the
        /// connection point. The reference in m_ConnectionPointContainer is kept for a later Init.
        /// </summary>
        public void remove_VideoMaskParam(_DNetViewXEvents_VideoMaskParamEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_VideoMaskParamDelegate != null) 
                                    && (tmp.m_VideoMaskParamDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a DiskStatus handler. m_aEventSinkHelpers is non-null at the Add call because
        /// the only way m_ConnectionPoint becomes non-null is through Init, which also creates the
        /// list.
        /// </summary>
        public void add_DiskStatus(_DNetViewXEvents_DiskStatusEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_DiskStatusDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only sinks whose m_DiskStatusDelegate is set can match. A sink created for any other
        /// event is passed over unless that field has also been filled.
        /// </summary>
        public void remove_DiskStatus(_DNetViewXEvents_DiskStatusEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_DiskStatusDelegate != null) 
                                    && (tmp.m_DiskStatusDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a SwitchScreenName handler. Its sink stays advised until
        /// remove_SwitchScreenName is called with an equal delegate or Dispose runs.
        /// </summary>
        public void add_SwitchScreenName(_DNetViewXEvents_SwitchScreenNameEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_SwitchScreenNameDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// After the match, the break ends the loop whether or not a teardown happened. At most one
        /// sink leaves the list per call.
        /// </summary>
        public void remove_SwitchScreenName(_DNetViewXEvents_SwitchScreenNameEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_SwitchScreenNameDelegate != null) 
                                    && (tmp.m_SwitchScreenNameDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ChannelOsd handler. The COM subscription is shared with every other event's
        /// sinks, so adding here keeps the connection point alive for them as well.
        /// </summary>
        public void add_ChannelOsd(_DNetViewXEvents_ChannelOsdEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ChannelOsdDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removing a ChannelOsd sink that sits in the middle of the list shifts the later entries
        /// down by one. Since the loop stops at once, that shift only affects later calls.
        /// </summary>
        public void remove_ChannelOsd(_DNetViewXEvents_ChannelOsdEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ChannelOsdDelegate != null) 
                                    && (tmp.m_ChannelOsdDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ChannelEncParam handler. The cookie starts at 0 and is replaced by the
        /// value Advise writes out, so a sink is stored only after a real cookie has been issued.
        /// </summary>
        public void add_ChannelEncParam(_DNetViewXEvents_ChannelEncParamEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ChannelEncParamDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// If the matched ChannelEncParam sink was the only entry, this call is what returns the
        /// provider to its never-advised state, with both fields null.
        /// </summary>
        public void remove_ChannelEncParam(_DNetViewXEvents_ChannelEncParamEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ChannelEncParamDelegate != null) 
                                    && (tmp.m_ChannelEncParamDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ViParam handler. Registration order is preserved in the list, which is also
        /// the order Dispose later uses to unadvise.
        /// </summary>
        public void add_ViParam(_DNetViewXEvents_ViParamEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ViParamDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Order matters for removal: among several sinks holding an equal ViParam delegate, the
        /// one added earliest is unadvised first.
        /// </summary>
        public void remove_ViParam(_DNetViewXEvents_ViParamEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ViParamDelegate != null) 
                                    && (tmp.m_ViParamDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a UseableWifi handler. Each call makes one Advise round trip to the COM
        /// source while the lock is held, so concurrent adds wait for each other.
        /// </summary>
        public void add_UseableWifi(_DNetViewXEvents_UseableWifiEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_UseableWifiDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// A null list, or a list with no equal UseableWifi delegate, leaves the call without any
        /// Unadvise or release.
        /// </summary>
        public void remove_UseableWifi(_DNetViewXEvents_UseableWifiEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_UseableWifiDelegate != null) 
                                    && (tmp.m_UseableWifiDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a SerialReceiveString handler. After Dispose, calling this starts a new
        /// subscription, because Dispose clears m_ConnectionPoint but keeps the container.
        /// </summary>
        public void add_SerialReceiveString(_DNetViewXEvents_SerialReceiveStringEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_SerialReceiveStringDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Unadvises the first sink whose SerialReceiveString delegate equals Value. Sinks for
        /// other events, and later duplicates of the same handler, stay advised.
        /// </summary>
        public void remove_SerialReceiveString(_DNetViewXEvents_SerialReceiveStringEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_SerialReceiveStringDelegate != null) 
                                    && (tmp.m_SerialReceiveStringDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an RButtonDown handler; a separate sink is used even if an RButtonUp handler
        /// for the same object is already attached.
        /// </summary>
        public void add_RButtonDown(_DNetViewXEvents_RButtonDownEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_RButtonDownDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Matching only inspects m_RButtonDownDelegate, so an equal delegate registered through
        /// add_RButtonUp is not removed here.
        /// </summary>
        public void remove_RButtonDown(_DNetViewXEvents_RButtonDownEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_RButtonDownDelegate != null) 
                                    && (tmp.m_RButtonDownDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an RButtonUp handler. Its cookie is kept on the sink so that either this
        /// event's remove method or Dispose can end the registration.
        /// </summary>
        public void add_RButtonUp(_DNetViewXEvents_RButtonUpEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_RButtonUpDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Worked case: with sinks [RButtonDown, RButtonUp], removing the RButtonUp handler
        /// captures count 2, removes index 1, unadvises it, and breaks, leaving the RButtonDown
        /// sink and connection point intact.
        /// </summary>
        public void remove_RButtonUp(_DNetViewXEvents_RButtonUpEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_RButtonUpDelegate != null) 
                                    && (tmp.m_RButtonUpDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes an AudioState handler. When the list was empty after an earlier teardown,
        /// this call first runs Init, so the sink goes into a new list on a new connection point.
        /// </summary>
        public void add_AudioState(_DNetViewXEvents_AudioStateEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_AudioStateDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Works the same way for AudioState sinks: capture the count, find the first equal
        /// delegate, remove and unadvise it, then release everything only if the count was 1.
        /// </summary>
        public void remove_AudioState(_DNetViewXEvents_AudioStateEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_AudioStateDelegate != null) 
                                    && (tmp.m_AudioStateDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Subscribes a ConnectIPAddr handler. On success the list grows by one and the connection
        /// point is guaranteed to be non-null afterwards.
        /// </summary>
        public void add_ConnectIPAddr(_DNetViewXEvents_ConnectIPAddrEventHandler Value) {
            _DNetViewXEvents_SinkHelper oSink;
            int dwCookie;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_ConnectionPoint == null)) {
                    Init();
                }
                oSink = new _DNetViewXEvents_SinkHelper();
                dwCookie = 0;
                m_ConnectionPoint.Advise(oSink, out dwCookie);
                oSink.m_dwCookie = dwCookie;
                oSink.m_ConnectIPAddrDelegate = Value;
                m_aEventSinkHelpers.Add(oSink);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Removes one ConnectIPAddr sink. After a removal that captured a count of 1, the list and
        /// connection point are null until the next add of any event.
        /// </summary>
        public void remove_ConnectIPAddr(_DNetViewXEvents_ConnectIPAddrEventHandler Value) {
            int dwAdviseCookie;
            int num;
            _DNetViewXEvents_SinkHelper tmp;
            System.Threading.Monitor.Enter(this);
            try {
                if ((m_aEventSinkHelpers != null)) {
                    dwAdviseCookie = m_aEventSinkHelpers.Count;
                    for (num = 0; (num < dwAdviseCookie); num = (num + 1)) {
                        tmp = ((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[num]));
                        if ((((tmp.m_ConnectIPAddrDelegate != null) 
                                    && (tmp.m_ConnectIPAddrDelegate.Equals(Value) == true)) 
                                    && (true == true))) {
                            m_aEventSinkHelpers.RemoveAt(num);
                            m_ConnectionPoint.Unadvise(tmp.m_dwCookie);
                            if ((dwAdviseCookie > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only stores the source object as a connection point container; the cast throws
        /// InvalidCastException if obj does not implement IConnectionPointContainer. No connection
        /// point is looked up until the first add_ call.
        /// </summary>
        public _DNetViewXEvents_EventProvider(object obj) {
            m_ConnectionPointContainer = ((IConnectionPointContainer)(obj));
        }
        
        /// <summary>
        /// Unadvises every listed sink and releases the connection point, so no event reaches a
        /// handler after the owner is disposed; a COM failure on the way out is ignored.
        /// </summary>
        public void Dispose() {
            // Takes the same instance lock as the add and remove methods, so a teardown cannot
            // interleave with a registration in progress.
            System.Threading.Monitor.Enter(this);
            try {
                // Does nothing when no subscription is active, so calling Dispose twice, or before
                // any add, is a no-op apart from SuppressFinalize.
                if ((m_ConnectionPoint != null)) {
                    // Unadvises sinks in the order they were added, for every event, using each
                    // sink's stored cookie.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        // If one of these Unadvise calls throws, the remaining steps in this block
                        // are skipped, the exception is swallowed below, and both fields keep
                        // their current values.
                        m_ConnectionPoint.Unadvise(((_DNetViewXEvents_SinkHelper)(m_aEventSinkHelpers[i])).m_dwCookie);
                    }
                    // The connection point is released once, after all of the listed sinks have
                    // been unadvised.
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
            catch (System.Exception ) {
            }
            finally {
                // Releases the lock whether the body finished or an exception was caught.
                System.Threading.Monitor.Exit(this);
            }
            // Runs outside the lock, and also after a swallowed failure, so finalization is
            // suppressed on every call.
            GC.SuppressFinalize(this);
        }
    }
}
