/*
 * A frame-timing singleton. UpdateTime turns each frame's seconds into whole milliseconds and
 * carries the leftover fraction into the next frame, so no time is lost, and GetCanUpdate reports
 * whether at least one millisecond is ready. UpdateFps counts frames and, once more than a second
 * of time has built up, publishes the count and shows it on the label that was found by name when
 * the instance was created.
 */
using UnityEngine;

namespace Logic
{
    class GeTimer
    {
        private GeTimer()
        {
            if ( GameObject.Find("Fps") != null )
            {
                m_FpsLable = GameObject.Find("Fps").GetComponent<UILabel>();
            }

            fFrameRate = 0.033f;    // 30
        }

        static GeTimer m_kTimer = null;
        public static GeTimer Instance 
        {
            get
            {
                if (m_kTimer == null)
                {
                    m_kTimer = new GeTimer();
                }
                return m_kTimer;
            }
        }

        /// <summary>
        /// For example, 0.0167 s becomes 16 ms with 0.0007 s carried over, and the next frame adds
        /// that remainder before converting.
        /// </summary>
        public void UpdateTime(float fDeltaTime)
        {
            fDeltaTime += fLastDeltaTime;

            iDeltaTime = (int)(fDeltaTime * 1000.0f);
            fLastDeltaTime = ((fDeltaTime * 1000.0f) - iDeltaTime) / 1000.0f;

            fFPSDeltaTime += fDeltaTime;
        }

        public bool GetCanUpdate()
        {            
            if (iDeltaTime > 0)
            {
                return true;
            }

            return false;
        }

        public void UpdateFps()
        {
            iTempFps++;
            
            if (fFPSDeltaTime > 1.0f)
            {
                fFPSDeltaTime = 0.0f;
                iFps = iTempFps;
                iTempFps = 0;

                if (m_FpsLable != null)
                {
                    m_FpsLable.text = "FPS:  " + iFps.ToString();
                }
            }
        }

        public int GetDeltaTime
        {
            get { return iDeltaTime; }
        }

        public int GetFps
        {
            get { return iFps; }
        }

        private float fTimeFormStart = 0.0f;

        private float fLastTime = 0.0f;
        private int iDeltaTime = 0;
        private float fLastDeltaTime = 0.0f;

        float fFrameRate = 0.016f;  // 60

        private int iFps = 0;
        private float fFPSDeltaTime = 0.0f;

        private UILabel m_FpsLable =  null;

        private int iTempFps = 0;
    }
}
