// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.SceneManagement): the members
// that the game's scripts call, written for this project, plus the host's part (Player: scenes by name,
// frames, a fresh start). It is not Unity's code; objects live in one scene, as DESIGN.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => o is { destroyed: false };

        public static GameObject Instantiate(GameObject original) => original.Copier(null);

        /// <summary>
        /// Rotation is ignored in this stub and only the position is set, unlike Unity, which also
        /// gives the copy that rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copie = original.Copier(null);
            copie.transform.position = position;
            return copie;
        }

        /// <summary>
        /// The object is destroyed at once in this stub, unlike Unity, which waits until the end of
        /// the current frame before destroying it.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.Detruire();

        public static void DontDestroyOnLoad(GameObject target) => target.garde = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool garde;
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform type among the components (RectTransform) takes the place of the plain Transform.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Type typeTransform = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)Activator.CreateInstance(typeTransform);
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (Type t in components.Where(t => t != typeTransform)) Ajouter((Component)Activator.CreateInstance(t));
            Player.objets.Add(this);
        }

        /// <summary>
        /// Awake runs here even on an inactive object, unlike Unity, which waits until the object
        /// becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Ajouter(new T());

        Component Ajouter(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Appeler("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Descendance().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Descendance() => transform.enfants.SelectMany(e => e.gameObject.Descendance()).Prepend(this);

        public static GameObject Find(string name) => Player.objets.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Only the flag changes in this stub; no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Calls the method on every script of the object, as Unity does for a tap (OnMouseDown).</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) m.Appeler(methodName);
        }

        // A copy of the object, its children and their components; the root gets "(Clone)" as Unity names it.
        internal GameObject Copier(Transform parent)
        {
            var copie = new GameObject(parent == null ? name + "(Clone)" : name, transform.GetType()) { activeSelf = activeSelf };
            copie.transform.position = transform.position;
            foreach (Component c in components.Where(c => c != transform)) copie.Ajouter(c.CopierVers(copie));
            foreach (Transform enfant in transform.enfants.ToList()) enfant.gameObject.Copier(copie.transform);
            copie.transform.SetParent(parent);
            return copie;
        }

        /// <summary>
        /// No OnDestroy or OnDisable is called on the scripts in this stub, unlike Unity.
        /// </summary>
        internal void Detruire()
        {
            destroyed = true;
            Player.objets.Remove(this);
            foreach (Transform enfant in transform.enfants.ToList()) enfant.gameObject.Detruire();
            foreach (Component c in components) c.destroyed = true;
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        internal Component CopierVers(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            if (c is MonoBehaviour m) m.demarre = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> enfants = new List<Transform>();
        public Vector3 position { get; set; }
        public Transform parent { get; private set; }

        public Transform Find(string n) => enfants.FirstOrDefault(e => e.gameObject.name == n);

        /// <summary>
        /// worldPositionStays is ignored, so position never changes on reparenting; Unity, given
        /// false, keeps the local position instead, so the world position follows the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            parent?.enfants.Remove(this);
            parent = p;
            p?.enfants.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool demarre;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            if (c.Avancer()) Player.coroutines.Add(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);

        internal void Appeler(string methode) =>
            GetType().GetMethod(methode, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    public class Coroutine
    {
        readonly MonoBehaviour proprietaire;
        readonly IEnumerator routine;
        float reprise;

        internal Coroutine(MonoBehaviour p, IEnumerator r) { proprietaire = p; routine = r; }

        // Runs the routine to its next yield; false once it has ended.
        internal bool Avancer()
        {
            if (!routine.MoveNext()) return false;
            // yield return null (or a WWW) waits at least until the next frame.
            reprise = Time.time + (routine.Current is WaitForSeconds w ? w.secondes : Player.frameSeconds);
            return true;
        }

        internal bool Vivante => proprietaire && proprietaire.gameObject.activeInHierarchy;

        internal bool Prete()
        {
            if (routine.Current is WWW www && !www.isDone) { Thread.Sleep(1); return false; }
            return Time.time >= reprise;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float secondes;
        public WaitForSeconds(float seconds) { secondes = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The host's part, which the Unity player does itself: the scenes of the build by name, the frames,
    /// and a fresh start for a new run or test.
    /// </summary>
    public static class Player
    {
        internal const float frameSeconds = 0.02f;
        internal static readonly List<GameObject> objets = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool premierChargement = true;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>One frame: Start once then Update on each enabled script of an active object, coroutines, tweens.</summary>
        public static void Frame()
        {
            Time.time += frameSeconds;
            foreach (MonoBehaviour m in Actifs().Where(m => !m.demarre))
            {
                m.demarre = true;
                if (!m.destroyed) m.Appeler("Start");
            }
            foreach (MonoBehaviour m in Actifs().Where(m => m.demarre)) if (!m.destroyed) m.Appeler("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.Vivante || c.Prete() && !c.Avancer()) coroutines.Remove(c);
            DG.Tweening.DOTween.Avancer(frameSeconds);
        }

        static List<MonoBehaviour> Actifs() =>
            objets.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();

        public static void Run(float seconds)
        {
            for (float fin = Time.time + seconds; Time.time < fin;) Frame();
        }

        /// <summary>Runs frames until no coroutine or tween is left, or the time is up.</summary>
        public static void RunUntilIdle(float maxSeconds = 60)
        {
            float fin = Time.time + maxSeconds;
            do Frame(); while ((coroutines.Count > 0 || DG.Tweening.DOTween.actifs.Count > 0) && Time.time < fin);
        }

        public static void Reset()
        {
            foreach (GameObject g in objets.ToList()) g.Detruire();
            coroutines.Clear();
            DG.Tweening.DOTween.actifs.Clear();
            Time.time = 0;
            premierChargement = true;
            Application.openedURL = null;
            Vuforia.VuforiaRuntime.Instance = new Vuforia.VuforiaRuntime();
            Vuforia.VuforiaAbstractConfiguration.instance = null;
        }

        // The [RuntimeInitializeOnLoadMethod] methods of the game's assemblies, of one load type.
        internal static void Initialiser(RuntimeInitializeLoadType quand)
        {
            IEnumerable<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Concat(Assembly.GetEntryAssembly()?.GetReferencedAssemblies().Select(Assembly.Load) ?? Enumerable.Empty<Assembly>());
            foreach (MethodInfo m in assemblies.Distinct().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "Stubs"))
                .SelectMany(a => a.GetTypes()).SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == quand) m.Invoke(null, null);
        }
    }

    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor,
        WSAPlayerX86, WSAPlayerX64, WSAPlayerARM
    }

    /// <summary>platform and the two paths are the host's to set; OpenURL keeps the address it was asked to open.</summary>
    public static class Application
    {
        /// <summary>
        /// This can be set in the stub so that a host can choose the platform; in Unity, platform
        /// is read-only and reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");
        public static string openedURL { get; internal set; }
        /// <summary>
        /// Nothing is opened in this stub and the address is only kept in openedURL, unlike Unity,
        /// which opens it.
        /// </summary>
        public static void OpenURL(string url) => openedURL = url;
    }

    public static class QualitySettings
    {
        static int niveau;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => niveau = index;
        public static int GetQualityLevel() => niveau;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180;
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public static class Random
    {
        static readonly System.Random aleatoire = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned in this stub, unlike
        /// Unity's float Range, which can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)aleatoire.NextDouble() * (maxInclusive - minInclusive);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft is used in this stub, so properties and top-level arrays are read too, unlike
        /// Unity's JsonUtility, which handles only serializable fields of objects.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
    }

    public class Camera : Behaviour { }
    public class Renderer : Behaviour { }
    public class Collider : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag, and nothing resets it; no sound is played, unlike Unity, where
        /// isPlaying turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The value is dropped in this stub, unlike Unity, which passes it to the animation
        /// controller.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    public class ScriptableObject : Object { }

    public class CanvasRenderer
    {
        readonly UI.Graphic graphic;
        internal CanvasRenderer(UI.Graphic g) { graphic = g; }
        public void SetAlpha(float alpha) => graphic.CrossFadeAlpha(alpha, 0, false);
        public float GetAlpha() => graphic.Alpha;
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the real size of a PNG, JPEG, BMP, GIF, TGA or PSD image; false for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only the size is read in this stub, from more formats than Unity accepts; Unity's
            // LoadImage takes PNG and JPG only and loads the pixels as well.
            StbImageSharp.ImageInfo? info = StbImageSharp.ImageInfo.FromStream(new MemoryStream(data));
            if (info == null) return false;
            width = info.Value.Width;
            height = info.Value.Height;
            return true;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        /// <summary>
        /// The texture, pivot and pixelsPerUnit are ignored in this stub and only the rect is kept,
        /// unlike Unity, whose sprite draws from that texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { rect = rect };
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> champs = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => champs.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A real HTTP request (a form is posted url-encoded); error stays null on success.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task requete;
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone => requete.IsCompleted;
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public WWW(string url, WWWForm form = null) { requete = Task.Run(() => Envoyer(url, form)); }
        public void Dispose() { } // the stand-in holds no native download to release

        async Task Envoyer(string url, WWWForm form)
        {
            try
            {
                using HttpResponseMessage reponse = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.champs));
                bytes = await reponse.Content.ReadAsByteArrayAsync();
                if (!reponse.IsSuccessStatusCode) error = (int)reponse.StatusCode + " " + reponse.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        public override string ToString() => FormattableString.Invariant($"({x:0.0}, {y:0.0}, {z:0.0})");
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys what DontDestroyOnLoad did not keep and builds the scene that the host registered;
        /// the first load runs the [RuntimeInitializeOnLoadMethod] methods around it.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Player.scenes.TryGetValue(sceneName, out Action construire))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            bool premier = Player.premierChargement;
            Player.premierChargement = false;
            if (premier) Player.Initialiser(RuntimeInitializeLoadType.BeforeSceneLoad);
            // The old scene is torn down and the new one built within this call, unlike Unity,
            // which finishes loading at the next frame.
            foreach (GameObject g in Player.objets.Where(g => g.transform.parent == null && !g.garde).ToList()) g.Detruire();
            active = new Scene { name = sceneName };
            construire();
            if (premier) Player.Initialiser(RuntimeInitializeLoadType.AfterSceneLoad);
        }
    }
}
