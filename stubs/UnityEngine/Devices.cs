// Stand-in for Unity's camera, renderers and audio device. The camera projects orthographically onto the
// Screen; nothing is drawn. The audio device plays no sound: each play writes one line naming the clip.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first camera on an active object in the scene.
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

        // Pixels from the screen's bottom left; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width * rect.width / (Screen.height * rect.height);
            return new Vector3((rect.x + (d.x / halfWidth + 1f) / 2f * rect.width) * Screen.width,
                (rect.y + (d.y / halfHeight + 1f) / 2f * rect.height) * Screen.height, d.z);
        }
    }

    public class Material : Object
    {
        public int renderQueue = 2000;

        public Material() { }

        public Material(Material source) { renderQueue = source.renderQueue; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool mOwnMaterial;

        // The renderer's own copy of the shared material, made on first use, as in Unity.
        public Material material
        {
            get
            {
                if (!mOwnMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    mOwnMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying)
                Write(clip, loop ? "loops" : "plays", volume);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Write(clip, "plays once", volume);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Write(clip, "plays once", 1f);
        }

        // Nothing is heard without an enabled AudioListener in the scene.
        static void Write(AudioClip clip, string how, float volume)
        {
            AudioListener listener = (AudioListener)Object.FindObjectOfType(typeof(AudioListener));
            Debug.Log("[audio] " + clip.name + " " + how + (volume > 0f && listener != null && listener.enabled ? "" : " (muted)"));
        }
    }
}
