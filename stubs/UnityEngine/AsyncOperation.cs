// Stand-in for the Unity engine: UnityEngine.AsyncOperation, as this project calls it.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool m_AllowSceneActivation = true;

        // The frame from which a scene load may complete (the one after it was asked or allowed).
        internal int m_ReadyAfterFrame;

        internal volatile bool m_IsDone;

        internal AsyncOperation()
        {
            m_ReadyAfterFrame = Time.s_FrameCount;
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set
            {
                if (value && !m_AllowSceneActivation)
                {
                    m_ReadyAfterFrame = Time.s_FrameCount;
                }
                m_AllowSceneActivation = value;
            }
        }
    }
}
