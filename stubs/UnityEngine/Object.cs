// A stand-in for the Unity engine: objects, components and transforms, with Unity's null rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool FDestroyed;

        public string name { get; set; }

        internal virtual bool IsAlive { get { return !FDestroyed; } }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject tObj) return Cloner.Clone(tObj);
            // Only GameObjects can be copied in this stub; Unity also instantiates components and
            // other assets.
            throw new NotSupportedException("Instantiate of " + original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here, so the object compares equal to null straight
            // after; Unity delays it until after the current update loop.
            if (obj is GameObject tObj) tObj.DoDestroy();
            else if (!(obj is null)) obj.FDestroyed = true;
        }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || !b.IsAlive;
            if (b is null) return !a.IsAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object tObj ? this == tObj : o == null && this == null; }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal List<Component> FComps = new List<Component>();
        internal RectTransform FTrans;
        internal bool FIsAsset;
        private bool FActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string aName) : this(aName, true) { }

        internal GameObject(string aName, bool aIsRoot)
        {
            name = aName;
            FTrans = new RectTransform();
            FTrans.FGameObject = this;
            FComps.Add(FTrans);
            if (aIsRoot) Engine.Roots.Add(FTrans);
        }

        public Transform transform { get { return FTrans; } }

        public bool activeSelf { get { return FActive; } }

        public bool activeInHierarchy
        {
            get { return FActive && (FTrans.FParent is null || FTrans.FParent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) { FActive = value; }

        /// <summary>The scene is not written, so a component that isn't there yet is added on first look-up.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type aType)
        {
            foreach (Component tComp in FComps)
            {
                if (aType.IsInstanceOfType(tComp)) return tComp;
            }
            // Unity returns null here instead of adding the component.
            return AddComponent(aType);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type aType)
        {
            if (typeof(Transform).IsAssignableFrom(aType)) return FTrans;
            Component tComp = (Component)Activator.CreateInstance(aType, true);
            tComp.FGameObject = this;
            FComps.Add(tComp);
            return tComp;
        }

        /// <summary>
        /// Unity returns null when no active object has that name; this stub makes any missing part
        /// of the path.
        /// </summary>
        public static GameObject Find(string name) { return Engine.FindPath(name, true).gameObject; }

        internal void DoDestroy()
        {
            if (FDestroyed) return;
            FTrans.Detach();
            MarkDestroyed();
        }

        private void MarkDestroyed()
        {
            FDestroyed = true;
            foreach (Component tComp in FComps) tComp.FDestroyed = true;
            foreach (Transform tChild in FTrans.FChildren) tChild.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject FGameObject;

        internal override bool IsAlive { get { return !FDestroyed && !(FGameObject is null) && !FGameObject.FDestroyed; } }

        public GameObject gameObject { get { return FGameObject; } }

        public Transform transform { get { return FGameObject.FTrans; } }

        public T GetComponent<T>() { return FGameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool FStarted;

        /// <summary>Runs the routine at once up to its first yield, then once a frame.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform FParent;
        internal List<Transform> FChildren = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            // Parent scale and rotation are ignored, so a world position is the sum of the local
            // positions up the tree, unlike in Unity.
            get { return FParent is null ? localPosition : FParent.position + localPosition; }
            set { localPosition = FParent is null ? value : value - FParent.position; }
        }

        public Transform parent
        {
            get { return FParent; }
            set { SetParent(value); }
        }

        public int childCount { get { return FChildren.Count; } }

        public Transform GetChild(int index) { return FChildren[index]; }

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform aParent)
        {
            Vector3 tPos = position;
            Detach();
            FParent = aParent;
            if (aParent is null) Engine.Roots.Add(this);
            else aParent.FChildren.Add(this);
            position = tPos;
        }

        internal void Detach()
        {
            if (FParent is null) Engine.Roots.Remove(this);
            else FParent.FChildren.Remove(this);
            FParent = null;
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> tList = FParent is null ? Engine.Roots : FParent.FChildren;
            tList.Remove(this);
            tList.Insert(Math.Max(0, Math.Min(index, tList.Count)), this);
        }

        /// <summary>Children only; what the path names and doesn't exist yet is made.</summary>
        public Transform Find(string n)
        {
            Transform tTrans = this;
            foreach (string tName in n.Split('/'))
            {
                // Unity's Transform.Find returns null for a missing child instead.
                tTrans = tTrans.FindChild(tName) ?? tTrans.MakeChild(tName);
            }
            return tTrans;
        }

        internal Transform FindChild(string aName)
        {
            foreach (Transform tChild in FChildren)
            {
                if (tChild.gameObject.name == aName) return tChild;
            }
            return null;
        }

        internal Transform MakeChild(string aName)
        {
            GameObject tObj = new GameObject(aName, false);
            tObj.FIsAsset = gameObject.FIsAsset;
            tObj.FTrans.FParent = this;
            FChildren.Add(tObj.FTrans);
            return tObj.FTrans;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        /// <summary>
        /// The pivot is fixed at the centre here and can't be set, unlike in Unity.
        /// </summary>
        public Vector2 pivot { get { return new Vector2(0.5f, 0.5f); } }

        /// <summary>
        /// The rect is built from sizeDelta alone around the centre, so a sizeDelta of 100x100
        /// gives x=-50, y=-50, 100 wide and 100 high; in Unity, stretching anchors also change the
        /// size.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>Instantiate: a deep copy whose references into the original point at their copies.</summary>
    internal static class Cloner
    {
        public static GameObject Clone(GameObject aSrc)
        {
            Dictionary<Object, Object> tMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject tObj = CloneTree(aSrc, null, tMap);
            foreach (KeyValuePair<Object, Object> tPair in tMap)
            {
                if (tPair.Key is Component && !(tPair.Key is Transform)) CopyFields(tPair.Key, tPair.Value, tMap);
            }
            tObj.name = aSrc.name + "(Clone)";
            tObj.FTrans.position = aSrc.FTrans.position;
            Engine.Roots.Add(tObj.FTrans);
            return tObj;
        }

        private static GameObject CloneTree(GameObject aSrc, Transform aParent, Dictionary<Object, Object> aMap)
        {
            GameObject tObj = new GameObject(aSrc.name, false);
            tObj.SetActive(aSrc.activeSelf);
            tObj.FTrans.localPosition = aSrc.FTrans.localPosition;
            tObj.FTrans.localScale = aSrc.FTrans.localScale;
            tObj.FTrans.sizeDelta = aSrc.FTrans.sizeDelta;
            if (!(aParent is null))
            {
                tObj.FTrans.FParent = aParent;
                aParent.FChildren.Add(tObj.FTrans);
            }
            aMap[aSrc] = tObj;
            aMap[aSrc.FTrans] = tObj.FTrans;
            foreach (Component tComp in aSrc.FComps)
            {
                if (!(tComp is Transform)) aMap[tComp] = tObj.AddComponent(tComp.GetType());
            }
            foreach (Transform tChild in aSrc.FTrans.FChildren) CloneTree(tChild.gameObject, tObj.FTrans, aMap);
            return tObj;
        }

        private static void CopyFields(Object aSrc, Object aDst, Dictionary<Object, Object> aMap)
        {
            for (Type tType = aSrc.GetType(); tType != typeof(MonoBehaviour) && tType != typeof(Behaviour) && tType != typeof(Component); tType = tType.BaseType)
            {
                foreach (FieldInfo tField in tType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    tField.SetValue(aDst, Remap(tField.GetValue(aSrc), aMap));
                }
            }
        }

        private static object Remap(object aValue, Dictionary<Object, Object> aMap)
        {
            if (aValue is Object tObj) return aMap.TryGetValue(tObj, out Object tCopy) ? tCopy : tObj;
            if (aValue is Array tArr && typeof(Object).IsAssignableFrom(tArr.GetType().GetElementType()))
            {
                Array tNew = Array.CreateInstance(tArr.GetType().GetElementType(), tArr.Length);
                for (int i = 0; i < tArr.Length; i++) tNew.SetValue(Remap(tArr.GetValue(i), aMap), i);
                return tNew;
            }
            return aValue;
        }
    }
}
