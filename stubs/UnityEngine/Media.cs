// Stand-in for the Unity engine: renderers, sprites, text, textures, sound and the microphone (a device, heard from a WAV file).
using System.IO;
using NAudio.Wave;
using StbImageWriteSharp;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        public bool enabled = true;
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// The rect and pivot are ignored and the sprite wraps the whole texture, unlike Unity,
        /// which cuts the sprite from that rect and places its pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = "Sprite" };
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public partial class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public partial class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
    }

    public partial class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = 255;
            }
        }

        // Nothing is drawn here, so the screen reads as black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = destY; y < destY + source.height && y < height; y++)
            {
                for (int x = destX; x < destX + source.width && x < width; x++)
                {
                    int i = (y * width + x) * 4;
                    pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
                    pixels[i + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Does nothing here, since EncodeToJPG reads the pixel array directly; in Unity, Apply
        /// uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToJPG(int quality = 75)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream, quality);
                return stream.ToArray();
            }
        }
    }

    public partial class AudioClip : Object
    {
        internal float[] data;

        public int frequency { get; private set; }
        public int channels { get; private set; }

        public int samples
        {
            get { return data.Length / channels; }
        }

        public float length
        {
            get { return samples / (float)frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] buffer, int offsetSamples)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = data[((offsetSamples * channels + i) % data.Length + data.Length) % data.Length];
            }
            return true;
        }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Debug.Log("AudioSource plays " + (clip == null ? "nothing" : clip.name) + " once");
        }
    }

    // The device: a looping clip that fills as unscaled time passes, from the WAV file the host names, else silence.
    public static class Microphone
    {
        static AudioClip recording;
        static double recordStart, heardStart;
        static int written, rate;
        static float[] heard;

        /// <summary>
        /// Always one fixed device here, whatever the machine has, unlike Unity, which lists the
        /// real devices.
        /// </summary>
        public static string[] devices
        {
            get { return new string[] { "Microphone" }; }
        }

        /// <summary>
        /// The device name and loop flag are ignored and the clip always wraps around, unlike
        /// Unity, where recording with loop false stops at the clip's end.
        /// </summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            recordStart = World.unscaledTime;
            written = 0;
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            return recording == null ? 0 : written % recording.samples;
        }

        public static bool IsRecording(string deviceName)
        {
            return recording != null;
        }

        public static void End(string deviceName)
        {
            recording = null;
        }

        public static void Listen(string wavPath)
        {
            heard = null;
            heardStart = World.unscaledTime;
            if (wavPath != null)
            {
                using (WaveFileReader reader = new WaveFileReader(wavPath))
                {
                    byte[] bytes = new byte[reader.Length];
                    reader.Read(bytes, 0, bytes.Length);
                    heard = new float[bytes.Length / 2];
                    for (int i = 0; i < heard.Length; i++)
                    {
                        heard[i] = (short)(bytes[2 * i] | bytes[2 * i + 1] << 8) / 32768f;
                    }
                    rate = reader.WaveFormat.SampleRate;
                }
            }
        }

        internal static void Tick()
        {
            if (recording == null)
            {
                return;
            }
            int due = (int)((World.unscaledTime - recordStart) * recording.frequency);
            for (; written < due; written++)
            {
                double t = recordStart + written / (double)recording.frequency - heardStart;
                long i = (long)(t * rate);
                recording.data[written % recording.samples] = heard != null && t >= 0 && i < heard.Length ? heard[i] : 0;
            }
        }
    }
}
