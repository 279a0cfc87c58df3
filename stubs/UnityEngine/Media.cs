// Stand-in for the Unity engine (Unity is the host and cannot run here): Animator, AudioBehaviour and AudioSource.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string state;

        public void Play(string stateName)
        {
            Play(stateName, -1);
        }

        public void Play(string stateName, int layer)
        {
            state = stateName;
        }

        public override string ScreenText()
        {
            return state == null ? null : "state=" + state;
        }
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioSource : AudioBehaviour
    {
        private bool playing;

        // A source set to play on awake starts whenever it is enabled.
        public bool playOnAwake;

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        // Blank clips have no length: a source plays until Stop, as a looping source does.
        public bool isPlaying
        {
            get { return playing && enabled && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public override string ScreenText()
        {
            return isPlaying ? "playing" : null;
        }
    }
}
