// Stand-in for the Unity engine (Unity is the host and cannot run here): VideoPlayer and VideoClip.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        // A blank clip lasts 0 s; a host may give a clip a length with Host.SetField(clip, "m_Length", seconds).
        private double m_Length;

        public double length
        {
            get { return m_Length; }
        }
    }

    public class VideoPlayer : Behaviour
    {
        // Serialized: the scene-data fill rule gives a scene's player a blank clip (0 s), as the scene would hold a clip.
        [SerializeField]
        private VideoClip m_Clip;
        private bool playing;
        private float startTime;

        public VideoClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        // Playing from Play until Stop or until the clip's length has passed (game time).
        public bool isPlaying
        {
            get { return playing && m_Clip != null && Time.time - startTime < m_Clip.length; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public override string ScreenText()
        {
            return isPlaying ? "playing video" : null;
        }
    }
}
