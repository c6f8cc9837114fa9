// Stand-in for the InfiniteList scroll-view plug-in (namespace InfiniteList.InfiniteList): a ScrollRect that keeps a list of
// data items and has one element object per item under its content, each told its data through OnUpdateData.
// Without an element prefab (the inspector field is empty when the prefab is missing), the element component type is the
// InfiniteListElement subclass named after the data class ("...Data..." -> "...Element...") and the element object is made
// under the content; its empty public UI fields are looked up as children named after the field (placeholder rule).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace InfiniteList.InfiniteList
{
    public class InfiniteListData
    {
    }

    public class InfiniteListElement : MonoBehaviour
    {
        /// <summary>The data shown by this element, set before OnUpdateData is called.</summary>
        public InfiniteListData Data { get; private set; }

        internal void Bind(InfiniteListData data) { Data = data; }

        public virtual void OnUpdateData(InfiniteListScrollRect scrollRect, InfiniteListData data)
        {
        }

        public virtual void OnClearData()
        {
        }
    }

    public class InfiniteListScrollRect : ScrollRect
    {
        /// <summary>Element prefab (set in the inspector); when empty the element type is found from the data type.</summary>
        public InfiniteListElement elementPrefab;

        readonly List<InfiniteListData> datas = new List<InfiniteListData>();
        readonly List<InfiniteListElement> elements = new List<InfiniteListElement>();

        public int DataCount { get { return datas.Count; } }

        public void AddData(InfiniteListData data)
        {
            if (data == null) return;
            datas.Add(data);
            InfiniteListElement element = CreateElement(data, datas.Count - 1);
            elements.Add(element);
            if (element != null)
            {
                element.Bind(data);
                element.OnUpdateData(this, data);
            }
        }

        public void AddDatas(IEnumerable<InfiniteListData> newDatas)
        {
            if (newDatas == null) return;
            foreach (InfiniteListData d in newDatas) AddData(d);
        }

        /// <summary>Removes every data item and its element.</summary>
        public void ClearData()
        {
            foreach (InfiniteListElement e in elements)
            {
                if (e == null) continue;
                e.OnClearData();
                Destroy(e.gameObject);
            }
            elements.Clear();
            datas.Clear();
        }

        Transform Container
        {
            get { return content != null ? (Transform)content : transform; }
        }

        InfiniteListElement CreateElement(InfiniteListData data, int index)
        {
            Transform parent = Container;
            if (elementPrefab != null)
            {
                InfiniteListElement copy = Instantiate(elementPrefab, parent);
                copy.gameObject.SetActive(true);
                return copy;
            }
            Type type = ElementTypeFor(data.GetType());
            if (type == null) return null;
            string name = type.Name + "_" + index;
            Transform t = parent.Find(name); // on a placeholder content this makes a placeholder child
            GameObject go;
            if (t != null) go = t.gameObject;
            else
            {
                go = new GameObject(name);
                go.transform.SetParent(parent, false);
            }
            InfiniteListElement element = (InfiniteListElement)go.GetComponent(type);
            if (element == null) element = (InfiniteListElement)go.AddComponent(type);
            FillEmptyFields(element);
            return element;
        }

        static Type ElementTypeFor(Type dataType)
        {
            for (Type dt = dataType; dt != null && dt != typeof(InfiniteListData); dt = dt.BaseType)
            {
                string wanted = dt.Name.Replace("Data", "Element");
                foreach (Type t in dt.Assembly.GetTypes())
                {
                    if (t.Name == wanted && typeof(InfiniteListElement).IsAssignableFrom(t) && !t.IsAbstract) return t;
                }
            }
            return null;
        }

        static void FillEmptyFields(InfiniteListElement element)
        {
            foreach (FieldInfo f in element.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.DeclaringType == typeof(InfiniteListElement)) continue;
                if (f.GetValue(element) is Component c && c != null) continue;
                Transform child = element.transform.Find(f.Name);
                if (child != null) f.SetValue(element, child.GetComponent(f.FieldType));
            }
        }
    }
}
