// Stand-in for the game engine's cameras, sprites, particles, sounds and animators. Nothing is
// drawn or heard: each keeps the values it is given.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 0.5625f;
        public Color backgroundColor;

        public static Camera main
        {
            // Takes the first camera Engine.Active gives, without Unity's check for the MainCamera
            // tag.
            get { return Engine.Active<Camera>().FirstOrDefault(); }
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Sprite : Object
    {
        public readonly Vector2 size;

        /// <summary>
        /// A blank placeholder of the given size in world units.
        /// </summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            size = new Vector2(width, height);
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);

        public Bounds bounds
        {
            get { return new Bounds(transform.position, sprite == null ? Vector3.zero : (Vector3)sprite.size); }
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1, 1, 1, 1);
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        internal int state;
        internal int trigger;

        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void Play(int stateNameHash)
        {
            state = stateNameHash;
        }

        /// <summary>
        /// Ignores layer and normalizedTime, which Unity uses to pick the layer and the start
        /// point.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state = stateNameHash;
        }

        public void SetTrigger(int id)
        {
            trigger = id;
        }
    }

    public class TextMesh : Component
    {
        public Color color;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Moves the body at once, where Unity applies the move at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
