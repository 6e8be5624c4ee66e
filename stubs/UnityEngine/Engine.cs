// A stand-in for the Unity engine: the scene, the frame loop and the player's services (time, input,
// screen, camera, application, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the Unity player does: holds the scene and runs frames when the host asks.</summary>
    public static class Engine
    {
        internal static List<Transform> Roots = new List<Transform>();
        private static List<Routine> FRoutines = new List<Routine>();
        private static Dictionary<(Type, string), MethodInfo> FMethods = new Dictionary<(Type, string), MethodInfo>();
        internal static int FrameNo;

        private class Routine
        {
            public MonoBehaviour Owner;
            public Stack<IEnumerator> Stack = new Stack<IEnumerator>();
            public int StartFrame;
        }

        /// <summary>Forgets the scene and everything the player holds, as a new start of the player does.</summary>
        public static void Reset()
        {
            Roots.Clear();
            FRoutines.Clear();
            FrameNo = 0;
            Camera.FMain = null;
            Input.Clear();
            Application.QuitRequested = false;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>One frame: time moves on 0.02 s, then pending Starts, FixedUpdate, Update, coroutines.</summary>
        public static void RunFrame()
        {
            FrameNo++;
            List<MonoBehaviour> tList = new List<MonoBehaviour>();
            foreach (Transform tRoot in Roots.ToArray()) Collect(tRoot, tList);
            foreach (MonoBehaviour tBeh in tList)
            {
                if (!tBeh.FStarted && IsRunning(tBeh))
                {
                    tBeh.FStarted = true;
                    Call(tBeh, "Start");
                }
            }
            // FixedUpdate runs exactly once a frame here; Unity runs it zero or more times a frame
            // to keep a fixed step in real time.
            foreach (MonoBehaviour tBeh in tList) if (tBeh.FStarted && IsRunning(tBeh)) Call(tBeh, "FixedUpdate");
            foreach (MonoBehaviour tBeh in tList) if (tBeh.FStarted && IsRunning(tBeh)) Call(tBeh, "Update");
            foreach (Routine tRoutine in FRoutines.ToArray())
            {
                if (tRoutine.StartFrame != FrameNo) Step(tRoutine);
            }
            Input.EndFrame();
        }

        /// <summary>The object at a '/'-separated path, matched at any depth, or null; nothing is made.</summary>
        public static GameObject FindExisting(string aPath)
        {
            Transform tTrans = FindPath(aPath, false);
            return tTrans is null ? null : tTrans.gameObject;
        }

        /// <summary>Whether the object holds a component of that type, without adding one.</summary>
        public static bool HasComponent(GameObject aObj, Type aType)
        {
            return aObj.FComps.Exists(aType.IsInstanceOfType);
        }

        internal static Transform FindPath(string aPath, bool aMake)
        {
            string[] tNames = aPath.Split('/');
            Transform tBest = null;
            int tBestNum = 0;
            Queue<Transform> tQueue = new Queue<Transform>(Roots);
            while (tQueue.Count > 0)
            {
                Transform tTrans = tQueue.Dequeue();
                foreach (Transform tChild in tTrans.FChildren) tQueue.Enqueue(tChild);
                if (tTrans.gameObject.name != tNames[0]) continue;
                int tNum = 1;
                Transform tCur = tTrans;
                while (tNum < tNames.Length && !(tCur.FindChild(tNames[tNum]) is null)) tCur = tCur.FindChild(tNames[tNum++]);
                if (tNum == tNames.Length) return tCur;
                if (tNum > tBestNum)
                {
                    tBest = tCur;
                    tBestNum = tNum;
                }
            }
            if (!aMake) return null;
            if (tBest is null)
            {
                tBest = new GameObject(tNames[0]).FTrans;
                tBestNum = 1;
            }
            for (int i = tBestNum; i < tNames.Length; i++) tBest = tBest.MakeChild(tNames[i]);
            return tBest;
        }

        internal static void StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            Routine tRoutine = new Routine { Owner = aOwner, StartFrame = FrameNo };
            tRoutine.Stack.Push(aRoutine);
            FRoutines.Add(tRoutine);
            Step(tRoutine);
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs to its end before the outer one goes on.</summary>
        private static void Step(Routine aRoutine)
        {
            try
            {
                while (aRoutine.Stack.Count > 0 && aRoutine.Owner.IsAlive)
                {
                    IEnumerator tTop = aRoutine.Stack.Peek();
                    if (!tTop.MoveNext())
                    {
                        aRoutine.Stack.Pop();
                        continue;
                    }
                    if (tTop.Current is IEnumerator tInner)
                    {
                        aRoutine.Stack.Push(tInner);
                        continue;
                    }
                    // Any other yielded value, null included, waits one frame in this stub; Unity
                    // honours yield instructions such as WaitForSeconds.
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            FRoutines.Remove(aRoutine);
        }

        private static bool IsRunning(MonoBehaviour aBeh)
        {
            return aBeh.IsAlive && !aBeh.gameObject.FIsAsset && aBeh.gameObject.activeInHierarchy;
        }

        private static void Collect(Transform aTrans, List<MonoBehaviour> aList)
        {
            if (!aTrans.gameObject.activeSelf) return;
            foreach (Component tComp in aTrans.gameObject.FComps)
            {
                if (tComp is MonoBehaviour tBeh) aList.Add(tBeh);
            }
            foreach (Transform tChild in aTrans.FChildren) Collect(tChild, aList);
        }

        /// <summary>Unity calls Start, Update and FixedUpdate by name, private ones too.</summary>
        private static void Call(MonoBehaviour aBeh, string aName)
        {
            (Type, string) tKey = (aBeh.GetType(), aName);
            if (!FMethods.TryGetValue(tKey, out MethodInfo tMethod))
            {
                for (Type tType = aBeh.GetType(); tMethod == null && tType != typeof(MonoBehaviour); tType = tType.BaseType)
                {
                    tMethod = tType.GetMethod(aName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                FMethods[tKey] = tMethod;
            }
            if (tMethod == null) return;
            try
            {
                object tRes = tMethod.Invoke(aBeh, null);
                if (tRes is IEnumerator tRoutine) StartCoroutine(aBeh, tRoutine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time follows frames, not the clock: frame 50 gives 1.0 s, unlike Unity, which uses real
        /// elapsed time.
        /// </summary>
        public static float time { get { return Engine.FrameNo * 0.02f; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 960 by 640 here; Unity reports the real window size.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }

    /// <summary>The host sets the mouse and the keys pressed this frame; presses clear after the frame.</summary>
    public static class Input
    {
        private static bool FButton;
        private static HashSet<KeyCode> FPressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(float aX, float aY, bool aIsDown)
        {
            mousePosition = new Vector3(aX, aY, 0);
            FButton = aIsDown;
        }

        public static void PressKey(KeyCode aKey) { FPressed.Add(aKey); }

        public static bool GetMouseButton(int button) { return button == 0 && FButton; }

        /// <summary>
        /// Presses are cleared after each frame, so GetKey is true only in the frame of the press,
        /// like GetKeyDown; in Unity GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return FPressed.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return FPressed.Contains(key); }

        public static float GetAxis(string axisName)
        {
            // This gives -1, 0 or 1 at once, and 0 for an unknown axis name; Unity eases the value
            // and throws for an axis that isn't set up.
            if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
            if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
            return 0;
        }

        internal static void EndFrame() { FPressed.Clear(); }

        internal static void Clear()
        {
            FPressed.Clear();
            SetMouse(0, 0, false);
        }
    }

    /// <summary>World units are screen pixels.</summary>
    public class Camera : Behaviour
    {
        internal static Camera FMain;

        public float fieldOfView = 60;

        public Camera()
        {
            // The first Camera made becomes main; Unity picks the first enabled camera tagged
            // MainCamera.
            if (FMain is null) FMain = this;
        }

        public static Camera main { get { return FMain; } }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// <summary>
        /// World points are taken as screen pixels here, unlike Unity, where the result depends on
        /// the camera's projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(position); }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(pos, new Vector3(0, 0, 1)); }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");

        /// <summary>Set by Quit; the host stops after that frame.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Quit() { QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }
}
