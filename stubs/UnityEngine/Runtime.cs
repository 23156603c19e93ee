// Stand-in for Unity's runtime classes that src calls: Time, Input, Camera, Physics, audio, rendering,
// Application, Screen and SceneManager. The camera looks straight down: screen (x, y) is world (x, z).
// Nothing is drawn or heard; what the game asks for is kept for the host to read (Player, Screen).
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double time;

        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static bool pressed;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can read as pressed here, and any other button always reads as up.
            // Unity reports buttons 1 and 2 as well.
            return button == 0 && pressed;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = new Vector3(position.x, 100, position.y) };
        }
    }

    public class Collider : Component
    {
    }

    public static class Physics
    {
        // Hits the highest collider whose 1 x 1 square holds the ray's point
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 position = collider.transform.position;
                if (Math.Abs(position.x - ray.origin.x) <= 0.5f && Math.Abs(position.z - ray.origin.z) <= 0.5f
                    && (hitInfo.collider == null || position.y > hitInfo.point.y))
                {
                    hitInfo.collider = collider;
                    hitInfo.point = new Vector3(ray.origin.x, position.y, ray.origin.z);
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Material : Object
    {
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public void PlayOneShot(AudioClip clip)
        {
            Player.sounds.Add(clip);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Player.quit = true;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            // The old scene's objects are destroyed and the new scene is built before this call
            // returns. Unity's LoadScene finishes loading in the next frame.
            Engine.Load(sceneBuildIndex);
        }
    }
}
