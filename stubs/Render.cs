// Stand-in for the Unity engine's rendering and assets: cameras, renderers that keep what they would draw,
// placeholder textures, sprites, materials and fonts, GUI.DrawTexture, Animator, and WWW downloads.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool receiveShadows, castShadows;
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class CanvasRenderer : Component { }

    public class Material : Object { }

    public class Font : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// Only the texture and its name are kept in this stub; rect, pivot and pixelsPerUnit are
        /// ignored, while Unity's Sprite.Create cuts the sprite from that rectangle with that pivot
        /// and scale.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, name = texture.name };
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Checks a hole's play through whole runs: the course view and aiming camera, the power
        /// meter and a shot, winning, losing, coins, leaderboards, reset zones and see-through
        /// walls. Each test starts from the menu with Play.Start, enters a hole with Play.Hole and
        /// reads the screen text that Play.Do returns. Play.Win is a shot whose meter runs 0.4 s,
        /// which the tests expect to sink the ball in one stroke.
        /// </summary>
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public enum TextAnchor { MiddleCenter }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn in this stub: the texture's name and the rectangle are added as a line
        /// to Engine.drawn, while Unity's GUI.DrawTexture paints the texture on screen.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) => Engine.drawn.Add(image.name + " at " + position);
    }

    // a file path or file:// URL is read from disk, http(s) is downloaded
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> download;
        byte[] bytes;
        string failure;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                download = http.GetByteArrayAsync(url);
                return;
            }
            try
            {
                bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone => download == null || download.IsCompleted;

        public string error
        {
            get
            {
                if (download != null && bytes == null && failure == null)
                {
                    if (download.IsCompletedSuccessfully)
                        bytes = download.Result;
                    else
                        failure = download.Exception?.GetBaseException().Message ?? "not done";
                }
                return failure;
            }
        }

        public string text => error == null ? System.Text.Encoding.UTF8.GetString(bytes) : null;

        public Texture2D texture
        {
            get
            {
                try
                {
                    ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                    return new Texture2D(image.Width, image.Height) { name = "downloaded image" };
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
