/*
 * Stores named event actions per frame number and fires them once when that frame is reported.
 * AddFrameTrigger appends to a frame's list, and RemoveFrameTrigger takes one action back out.
 * FireFrameTrigger dispatches the frame's event names through EventDispatcher in insertion order,
 * deletes the frame's entry, and pauses GeMain if any fired action asked to stop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    public class GeFrameTrigger
    {
        public class FrameTriggerAction
        {
            public int iFrame;
            public bool bStop;
            public string kFuncName = string.Empty;
        }

        /// <summary>
        /// No list is left here empty by the removal paths, and the same name may appear more than
        /// once for a frame.
        /// </summary>
        private Dictionary<int, List<FrameTriggerAction>> m_kFrameTriggers = new Dictionary<int, List<FrameTriggerAction>>();

        public GeFrameTrigger()
        {

        }

        /// <summary>
        /// Created when the class is first used; the public constructor still allows separate
        /// instances with their own tables.
        /// </summary>
        public static GeFrameTrigger m_Instance = new GeFrameTrigger();

        public static GeFrameTrigger Instance 
        {
            get { return m_Instance; }
        }

        public void AddFrameTrigger(int iFrame, bool bStop, string kFuncName)
        {
            List<FrameTriggerAction> kActions = null;
            if (!m_kFrameTriggers.TryGetValue(iFrame, out kActions))
            {
                kActions = new List<FrameTriggerAction>();
                m_kFrameTriggers.Add(iFrame, kActions);
            }

            FrameTriggerAction kAction = new FrameTriggerAction();
            kAction.iFrame = iFrame;
            kAction.bStop = bStop;
            kAction.kFuncName = kFuncName;
            kActions.Add(kAction);
        }

        public void RemoveFrameTrigger(int iFrame, string kFuncName)
        {
            List<FrameTriggerAction> kActions = null;
            if (m_kFrameTriggers.TryGetValue(iFrame, out kActions))
            {
                // Only the first action with a matching name is removed; later duplicates for the
                // same frame stay.
                for (int i = 0; i < kActions.Count; i++)
                {
                    if (kActions[i].kFuncName == kFuncName)
                    {
                        kActions.RemoveAt(i);
                        if (kActions.Count == 0)
                        {
                            m_kFrameTriggers.Remove(iFrame);
                        }
                        break;
                    }
                }
            }
        }

        public void FireFrameTrigger(int iFrame)
        {
            List<FrameTriggerAction> kActions = null;
            if (m_kFrameTriggers.TryGetValue(iFrame, out kActions))
            {
                bool bStop = false;
                // Actions are taken from the front of the list that is still in the table, so a
                // handler that adds a trigger for this frame while it runs has that action fired
                // in this same loop.
                while (kActions.Count > 0)
                {
                    FrameTriggerAction kAction = kActions[0];
                    kActions.RemoveAt(0);
                    // An action with an empty name dispatches nothing, and its stop flag is
                    // ignored.
                    if (kAction.kFuncName != string.Empty)
                    {
                        bStop = kAction.bStop ? true : bStop;
                        Log.Debug(string.Format("kFuncName {0} ", kAction.kFuncName));
                        EventDispatcher.GetInstance().DispatchEvent(kAction.kFuncName);
                    }
                }

                m_kFrameTriggers.Remove(iFrame);
                // The pause comes after every action for the frame has been dispatched, not at the
                // action that asked for it.
                if (bStop)
                {
                    GeMain.Instance.Pause();
                }
            }
        }

        public void ClearFrameTrigger()
        {
            m_kFrameTriggers.Clear();
        }
    }
}
