// Plain stand-in for the Unity engine: components with plain state (nothing is drawn or played),
// WWW as a real HTTP GET (or an in-process answer for a service that is stood in for), and
// SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from PNG or JPEG bytes; null for anything else.</summary>
        internal static Texture2D FromImageBytes(byte[] data)
        {
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                return new Texture2D(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            }
            for (int i = 2; data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF)
                {
                    return null;
                }
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    return new Texture2D(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                }
                i += 2 + BigEndian(data, i + 2, 2);
            }
            return null;
        }

        static int BigEndian(byte[] data, int offset, int count)
        {
            int value = 0;
            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[offset + i];
            }
            return value;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;

    }

    public class Renderer : Component
    {
        [NonSerialized] Material mMaterial;

        /// <summary>This renderer's own instance, made on first use; materials[0] is the same one.</summary>
        public Material material
        {
            get
            {
                if (mMaterial == null)
                {
                    mMaterial = new Material();
                }
                return mMaterial;
            }
        }

        public Material[] materials
        {
            get { return new[] { material }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public float alpha = 1f;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip last played; nothing is heard.</summary>
        public AudioClip lastPlayed { get; private set; }

        public void PlayOneShot(AudioClip oneShot)
        {
            lastPlayed = oneShot;
        }
    }

    /// <summary>A real HTTP GET with a short timeout; a coroutine that yields it waits until it is done.</summary>
    public class WWW
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        volatile bool mbDone;
        byte[] mBytes = new byte[0];

        public string url { get; }
        public string error { get; private set; }

        /// <summary>
        /// In-process answerers of stood-in services, by URL prefix. An answerer gives the body for
        /// a URL, or null for an error.
        /// </summary>
        public static Dictionary<string, Func<string, byte[]>> Answerers { get; } = new Dictionary<string, Func<string, byte[]>>();

        public WWW(string url)
        {
            this.url = url;
            string prefix = Answerers.Keys.FirstOrDefault(url.StartsWith);
            if (prefix != null)
            {
                byte[] answer = Answerers[prefix](url);
                mBytes = answer ?? new byte[0];
                error = answer == null ? "400 Bad Request" : null;
                mbDone = true;
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await sClient.GetAsync(url);
                    mBytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                mbDone = true;
            });
        }

        public bool isDone => mbDone;
        public byte[] bytes => mBytes;
        public string text => System.Text.Encoding.UTF8.GetString(mBytes);
        public Texture2D texture => Texture2D.FromImageBytes(mBytes);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the scene's objects go and its registered builder runs.</summary>
        public static void LoadScene(string sceneName)
        {
            EngineLoop.LoadScene(sceneName);
        }
    }
}
