/*
 * Gathers static Unity helpers for walking and editing the Transform hierarchy, building and
 * comparing colors, copying meshes and arrays, and turning strings into typed values. The public
 * name searches and child listings start at a parent's direct children and hand each one to a
 * private recursive helper that walks depth first, so the parent itself is never a candidate;
 * GetComponentsInChildrenRecursive is the exception and includes its start node. The destroy
 * helpers pick DestroyImmediate whenever the code runs inside the editor and deferred Destroy
 * otherwise. ParseStringToValue calls ParseAsBool for booleans, and SetParent calls SetLayerTree
 * when a layer copy is requested. No state is shared, since every member is static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace FendaRel
{
    /// <summary>
    /// Holds only static members and no fields, so calls can come in any order and need no setup.
    /// </summary>
    public class GameUtils
    {
        #region <<< ZUtils >>>

        /// <summary>
        /// 递归查找子物体.
        /// </summary>
        /// <param name="curr">用于递归查找的中间掺和度.</param>
        /// <param name="name">要找的子物体名称.</param>
        /// <param name="options">模式.</param>
        /// <returns>查找成功返回子物体, 找不到则返回 null.</returns>
        private static Transform _FindChildByName(Transform curr, string name, SearchOptions options)
        {
            // Checks the current node first, then its subtree, which makes the search a
            // depth-first pre-order walk that returns the first hit in child order.
            bool isFind = false;
            // The IgnoreCase bit only switches between ordinal and ordinal-ignore-case comparison,
            // so no culture rules apply.
            StringComparison comparison = (options & SearchOptions.IgnoreCase) == SearchOptions.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            // StartWith is tested before EndWith, so when both bits are set only the prefix test
            // runs; when neither is set the name must match exactly.
            if ((options & SearchOptions.StartWith) == SearchOptions.StartWith)
            {
                isFind = curr.name.StartsWith(name, comparison);
            }
            else if ((options & SearchOptions.EndWith) == SearchOptions.EndWith)
            {
                isFind = curr.name.EndsWith(name, comparison);
            }
            else
            {
                isFind = curr.name.Equals(name, comparison);
            }
            // A match stops the descent, so a matching node hides any deeper node with the same
            // name.
            if (isFind)
            {
                return curr;
            }
            else
            {
                // Example: under children "Arm" (with child "ArmL") and "ArmR", a StartWith search
                // for "Arm" returns "Arm", because it is visited before its own child and before
                // its later sibling.
                foreach (Transform child in curr)
                {
                    var find = _FindChildByName(child, name, options);
                    if (find != null)
                    {
                        return find;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 递归查找子物体.
        /// </summary>
        /// <param name="curr">用于递归查找的中间掺和度.</param>
        /// <param name="name">要找的子物体名称.</param>
        /// <param name="options">模式.</param>
        /// <param name="result">查找成功后的结果.</param>
        private static void _FindChildrenByName(Transform curr, string name, SearchOptions options, List<Transform> result)
        {
            // Uses the same matching rules as _FindChildByName, but collects every hit into the
            // caller's list instead of stopping at the first.
            bool isFind = false;
            StringComparison comparison = (options & SearchOptions.IgnoreCase) == SearchOptions.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            if ((options & SearchOptions.StartWith) == SearchOptions.StartWith)
            {
                isFind = curr.name.StartsWith(name, comparison);
            }
            else if ((options & SearchOptions.EndWith) == SearchOptions.EndWith)
            {
                isFind = curr.name.EndsWith(name, comparison);
            }
            else
            {
                isFind = curr.name.Equals(name, comparison);
            }
            // Unlike the single search, a match does not end the walk, so a matching node and its
            // matching descendants are all added, parents before children.
            if (isFind)
            {
                result.Add(curr);
            }
            foreach (Transform child in curr)
            {
                _FindChildrenByName(child, name, options, result);
            }
        }

        /// <summary>
        /// 递归得到obj的所有子节点（包括obj节点）.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="results">返回的结果.</param>
        private static void _GetChildrenRecursive(Transform obj, List<Transform> results)
        {
            // Adds the node before its children, so the list comes out in depth-first pre-order
            // with obj first.
            results.Add(obj);
            foreach (Transform child in obj)
            {
                _GetChildrenRecursive(child, results);
            }
        }

        /// <summary>
        /// 递归得到obj及其子节点中的组件.
        /// </summary>
        /// <typeparam name="TComp">需要得到的组建类型.</typeparam>
        /// <param name="obj">The object.</param>
        /// <param name="results">返回的组件.</param>
        private static void _GetComponentsInChildrenRecursive<TComp>(Transform obj, List<TComp> results) where TComp : Component
        {
            // GetComponent returns at most one component per object, so an object holding two
            // TComp components contributes only one of them.
            TComp comp = obj.GetComponent<TComp>();
            if (comp != null)
            {
                results.Add(comp);
            }
            foreach (Transform child in obj)
            {
                _GetComponentsInChildrenRecursive(child, results);
            }
        }

        #endregion <<< ZUtils >>>

        #region <<< From ZLibUtils >>>

        /// <summary>
        /// 把一个元素添加到一个数组中.
        /// </summary>
        /// <typeparam name="T">元素的类型.</typeparam>
        /// <param name="array">数组.</param>
        /// <param name="element">要添加到数组中的元素.</param>
        /// <returns>添加后的数组.</returns>
        public static T[] AppendArray<T>(T[] array, T element)
        {
            // A null array is treated as empty, so the result is a one-element array; example: [a,
            // b] plus c gives a new length-3 array [a, b, c].
            var result = new T[array == null ? 1 : array.Length + 1];
            if (array != null)
            {
                // The input array is left as it was; each call allocates a new array and copies
                // all existing elements, so appending in a loop costs time proportional to the
                // length every time.
                array.CopyTo(result, 0);
            }
            result[result.Length - 1] = element;
            return result;
        }

        /// <summary>
        /// 输出一个bit数组.
        /// </summary>
        /// <param name="array">The bit array.</param>
        /// <returns>返回bit数组的字符表示.</returns>
        public static string BitFieldDisplay(BitArray array)
        {
            return BitFieldDisplay(array, false);
        }

        /// <summary>
        /// 输出一个bit数组.
        /// </summary>
        /// <param name="array">The bit array.</param>
        /// <param name="fullDisplay">是否完全输出所有的bit.</param>
        /// <returns>返回bit数组的字符表示.</returns>
        public static string BitFieldDisplay(BitArray array, bool fullDisplay)
        {
            // Writes one character per bit in index order, so a BitArray holding true, false, true
            // becomes "101"; an empty BitArray gives "".
            var builder = new StringBuilder(string.Empty);
            foreach (bool b in array)
            {
                builder.Append(b ? "1" : "0");
            }
            return builder.ToString();
        }

        /// <summary>
        /// 克隆网格.
        /// </summary>
        /// <param name="mesh">The mesh.</param>
        /// <returns>克隆后的网格.</returns>
        public static Mesh CloneMesh(Mesh mesh)
        {
            // A null mesh yields null rather than an empty mesh, so callers must check the result.
            if (mesh == null)
            {
                return null;
            }
            var newMesh = new Mesh();
            newMesh.name = mesh.name + "(Clone)";
            newMesh.vertices = mesh.vertices;
            newMesh.triangles = mesh.triangles;
            newMesh.uv = mesh.uv;
            newMesh.uv1 = mesh.uv2;
            newMesh.uv2 = mesh.uv2;
            newMesh.normals = mesh.normals;
            newMesh.tangents = mesh.tangents;
            newMesh.colors = mesh.colors;
            newMesh.bindposes = mesh.bindposes;
            newMesh.boneWeights = mesh.boneWeights;
            newMesh.name = mesh.name;
            // subMeshCount is set before the loop so that SetTriangles has a slot for each submesh
            // index it writes.
            newMesh.subMeshCount = mesh.subMeshCount;
            for (int i = 0; i < mesh.subMeshCount; i++)
            {
                // Each submesh's index list is copied separately, because the triangles array set
                // above holds every submesh's indices together and does not keep the split.
                newMesh.SetTriangles(mesh.GetTriangles(i), i);
            }
            // Bounds are not copied from the source; they are recomputed from the copied vertices.
            newMesh.RecalculateBounds();
            return newMesh;
        }

        /// <summary>
        /// 比较两个颜色是否相等.
        /// </summary>
        /// <param name="colorA">颜色A.</param>
        /// <param name="colorB">颜色B.</param>
        /// <returns>是否相等.</returns>
        public static bool ColorEqual(Color colorA, Color colorB)
        {
            // Compares the four float channels with exact equality and no tolerance, so colors
            // that differ only by rounding count as different.
            return colorA.r == colorB.r && colorA.g == colorB.g && colorA.b == colorB.b && colorA.a == colorB.a;
        }

        /// <summary>
        /// 通过R,G,B以及A构造Color类型.
        /// </summary>
        /// <param name="r">0到255的字节r.</param>
        /// <param name="g">0到255的字节g.</param>
        /// <param name="b">0到255的字节b.</param>
        /// <param name="a">0到255的字节a.</param>
        /// <returns>颜色.</returns>
        public static Color ColorFromBytes(byte r, byte g, byte b, byte a)
        {
            // Maps each byte onto 0..1 by dividing by 255, so 255 becomes 1.0, 0 becomes 0.0 and
            // 128 becomes about 0.502.
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// 从一个Int颜色中得到UnityEngine颜色.
        /// </summary>
        /// <param name="color">颜色的Int表示.</param>
        /// <returns>返回UnityEngine颜色.</returns>
        public static Color ColorFromInt(int color)
        {
            // Reads the int as ARGB with alpha in the top byte; example: 0x80FF8000 gives a=128,
            // r=255, g=128, b=0, i.e. Color(1, 0.502, 0, 0.502).
            byte a = (byte)((color & 0xff000000) >> 24);
            byte r = (byte)((color & 0x00ff0000) >> 16);
            byte g = (byte)((color & 0x0000ff00) >> 8);
            byte b = (byte)(color & 0x000000ff);
            // Does the same byte-to-float scaling as ColorFromBytes, only with the channels taken
            // from the packed int.
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// 毁掉一个物体的所有子物体.
        /// </summary>
        /// <param name="go">要摧毁其子物体的节点.</param>
        public static void DestroyAllChildren(GameObject go)
        {
            DestroyAllChildren(go.transform);
        }

        /// <summary>
        /// 毁掉一个物体的所有子物体.
        /// </summary>
        /// <param name="trans">要摧毁其子物体的节点.</param>
        public static void DestroyAllChildren(Transform trans)
        {
            // Only direct children are destroyed; their descendants go with them because the whole
            // child GameObject is destroyed.
            if (trans.childCount > 0)
            {
                // The children are copied to an array first, because DestroyImmediate detaches
                // each child at once and would shift the live child list while it was being
                // enumerated.
                var children = trans.Cast<Transform>().ToArray();
                // Application.isEditor is also true in play mode inside the editor, so there the
                // children vanish immediately, while in a player build Destroy waits until the end
                // of the frame and childCount still counts them until then.
                if (Application.isEditor)
                {
                    for (var t = 0; t < children.Length; t++)
                    {
                        UnityEngine.Object.DestroyImmediate(children[t].gameObject);
                    }
                }
                else
                {
                    for (var t = 0; t < children.Length; t++)
                    {
                        UnityEngine.Object.Destroy(children[t].gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// 毁掉一个物体拥有某个名字的的所有子物体.
        /// </summary>
        /// <param name="go">要摧毁其子物体的节点.</param>
        /// <param name="childName">要摧毁的字节点的名字.</param>
        public static void DestroyAllChildrenByName(GameObject go, string childName)
        {
            // Looks only at direct children, and the name test uses string.Equals, which is
            // ordinal and case-sensitive, so "Child" does not match "child" and grandchildren are
            // never checked.
            var trans = go.transform;
            if (trans.childCount > 0)
            {
                // As in DestroyAllChildren, the array snapshot keeps the loop stable while
                // DestroyImmediate removes children.
                var children = trans.Cast<Transform>().ToArray();
                if (Application.isEditor)
                {
                    for (var t = 0; t < children.Length; t++)
                    {
                        if (children[t].gameObject.name.Equals(childName))
                        {
                            UnityEngine.Object.DestroyImmediate(children[t].gameObject);
                        }
                    }
                }
                else
                {
                    for (var t = 0; t < children.Length; t++)
                    {
                        if (children[t].gameObject.name.Equals(childName))
                        {
                            UnityEngine.Object.Destroy(children[t].gameObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 摧毁一个物体上的某个组件.
        /// </summary>
        /// <typeparam name="TCom">需要摧毁的组件的类型.</typeparam>
        /// <param name="obj">要摧毁的组件所在的物体.</param>
        public static void DestroyComponent<TCom>(GameObject obj) where TCom : Component
        {
            // Removes only the first TCom found on obj; if none is present the call does nothing,
            // and children are not searched.
            var find = obj.GetComponent<TCom>();
            if (find != null)
            {
                if (Application.isEditor)
                {
                    UnityEngine.Object.DestroyImmediate(find);
                }
                else
                {
                    UnityEngine.Object.Destroy(find);
                }
            }
        }

        public static void DownloadImagePNG(string filename, Texture2D texture)
        {
        }

        public static void DownloadText(string filename, string text)
        {
        }

        /// <summary>
        /// 把文本内容转换成JS可以用的文本字符串.
        /// </summary>
        /// <param name="text">源始文本内容.</param>
        /// <returns>返回JS可以用的文本字符.</returns>
        public static string EscapeTextForJavascript(string text)
        {
            // Every line, including the last, gets the two characters backslash and n appended,
            // and the original \r\n, \n or \r separators are dropped; example: "a\r\nb" becomes
            // a\nb\n, and an empty string gives "".
            var reader = new StringReader(text);
            var builder = new StringBuilder();
            string currLine = reader.ReadLine();
            while (currLine != null)
            {
                builder.Append(currLine + "\\n");
                currLine = reader.ReadLine();
            }
            return builder.ToString();
        }

        /// <summary>
        /// 找出某个图层的摄像机.
        /// </summary>
        /// <param name="layer">图层.</param>
        /// <returns>摄像机.</returns>
        public static Camera FindCameraForLayer(int layer)
        {
            // Turns the layer index into its bit in a culling mask; example: layer 5 gives 1 << 5
            // = 32.
            var layerMask = 1 << layer;
            var allCams = UnityEngine.Object.FindSceneObjectsOfType(typeof (Camera)) as Camera[];
            // Returns the first camera in the returned array whose culling mask includes the
            // layer, so when several cameras render it, the one returned depends on that array's
            // order; null means no camera renders the layer.
            for (int camIt = 0, camItEnd = allCams.Length; camIt < camItEnd; ++camIt)
            {
                Camera cam = allCams[camIt];
                if ((cam.cullingMask & layerMask) != 0)
                {
                    return cam;
                }
            }
            return null;
        }

        /// <summary>
        /// 从一个父物体中查找某个名字的子物体(默认为Full模式).
        /// </summary>
        /// <param name="parent">父物体.</param>
        /// <param name="name">子物体的名字.</param>
        /// <returns>子物体, 找不到则返回null.</returns>
        public static GameObject FindChildByName(GameObject parent, string name)
        {
            // Uses the exact-name mode, so the whole child name must match.
            return FindChildByName(parent, name, SearchOptions.Full);
        }

        /// <summary>
        /// 从一个父物体中查找某个名字的子物体(默认为Full模式).
        /// </summary>
        /// <param name="parent">父物体.</param>
        /// <param name="name">子物体的名字.</param>
        /// <returns>子物体, 找不到则返回null.</returns>
        public static Transform FindChildByName(Transform parent, string name)
        {
            return FindChildByName(parent, name, SearchOptions.Full);
        }

        /// <summary>
        ///从一个父物体中查找某个名字的子物体.
        /// </summary>
        /// <param name="parent">父物体.</param>
        /// <param name="name">子物体的名字.</param>
        /// <param name="options">查找模式.</param>
        /// <returns>子物体, 找不到则返回null.</returns>
        public static GameObject FindChildByName(GameObject parent, string name, SearchOptions options)
        {
            // Converts the Transform result back to its GameObject, passing null through
            // unchanged.
            var result = FindChildByName(parent.transform, name, options);
            if (result != null)
            {
                return result.gameObject;
            }
            return null;
        }

        /// <summary>
        ///从一个父节点中查找某个名字的子节点.
        /// </summary>
        /// <param name="parent">父节点.</param>
        /// <param name="name">子节点的名字.</param>
        /// <param name="options">查找模式.</param>
        /// <returns>子节点, 找不到则返回null.</returns>
        public static Transform FindChildByName(Transform parent, string name, SearchOptions options)
        {
            // Each direct child is searched with its whole subtree before the next sibling is
            // tried, so the parent's own name is never compared.
            foreach (Transform child in parent)
            {
                Transform childTrans = _FindChildByName(child, name, options);
                if (childTrans != null)
                {
                    return childTrans;
                }
            }
            return null;
        }

        /// <summary>
        /// 在一个父节点中查找某个名字(Full模式)的所有子节点.
        /// </summary>
        /// <param name="parent">父节点.</param>
        /// <param name="name">子节点的名字.</param>
        /// <returns>找到的子节点的列表.</returns>
        public static List<GameObject> FindChildrenByName(GameObject parent, string name)
        {
            return FindChildrenByName(parent, name, SearchOptions.Full);
        }

        /// <summary>
        /// 在一个父节点中查找某个名字(Full模式)的所有子节点.
        /// </summary>
        /// <param name="parent">父节点.</param>
        /// <param name="name">子节点的名字.</param>
        /// <returns>找到的子节点的列表.</returns>
        public static List<Transform> FindChildrenByName(Transform parent, string name)
        {
            return FindChildrenByName(parent, name, SearchOptions.Full);
        }

        /// <summary>
        /// 在一个父节点中查找某个名字的所有子节点.
        /// </summary>
        /// <param name="parent">父节点.</param>
        /// <param name="name">子节点的名字.</param>
        /// <param name="options">模式.</param>
        /// <returns>找到的子节点的列表.</returns>
        public static List<GameObject> FindChildrenByName(GameObject parent, string name, SearchOptions options)
        {
            // Runs the Transform search and maps each hit to its GameObject, keeping the same
            // depth-first order.
            return FindChildrenByName(parent.transform, name, options).ConvertAll(t => t.gameObject).ToList();
        }

        /// <summary>
        /// 在一个父节点中查找某个名字的所有子节点.
        /// </summary>
        /// <param name="parent">父节点.</param>
        /// <param name="name">子节点的名字.</param>
        /// <param name="options">模式.</param>
        /// <returns>找到的子节点的列表.</returns>
        public static List<Transform> FindChildrenByName(Transform parent, string name, SearchOptions options)
        {
            // A new list is made on each call; with no matches the result is empty rather than
            // null.
            List<Transform> result = new List<Transform>();
            foreach (Transform child in parent)
            {
                _FindChildrenByName(child, name, options, result);
            }
            return result;
        }

        /// <summary>
        /// 在整个场景中搜索对象.
        /// </summary>
        /// <typeparam name="T">对象的类型.</typeparam>
        /// <returns>对象数组.</returns>
        public static T[] FindObjectsOfType<T>() where T : class
        {
            // Each object found is cast with as, so the array keeps the order and length that
            // UnityEngine.Object.FindObjectsOfType returned.
            return Array.ConvertAll(UnityEngine.Object.FindObjectsOfType(typeof (T)), o => o as T);
        }

        /// <summary>
        /// 尝试查找某个组件, 如果找不到就增加它.
        /// </summary>
        /// <typeparam name="TCom">组件类型.</typeparam>
        /// <param name="obj">所在的物体.</param>
        /// <returns>组件.</returns>
        public static TCom FindOrAddComponent<TCom>(GameObject obj) where TCom : Component
        {
            // An existing component is reused, so repeated calls never add a second copy.
            var findObj = obj.GetComponent<TCom>();
            if (findObj == null)
            {
                findObj = obj.AddComponent(typeof (TCom)) as TCom;
            }
            // Covers the case where AddComponent produced nothing of type TCom; the warning is
            // logged and null is returned.
            if (findObj == null)
            {
                Debug.LogWarning("FindOrAddComponent: " + typeof (TCom).ToString() + " component is not found");
                return null;
            }
            return findObj;
        }

        /// <summary>
        /// 得到一个物体中递归得到所有子物体.
        /// </summary>
        /// <param name="parent">父物体.</param>
        /// <returns>子节点的列表.</returns>
        public static List<Transform> GetChildrenRecursive(Transform parent)
        {
            // The parent itself is left out, unlike _GetChildrenRecursive's own start node; every
            // descendant at any depth is added in pre-order.
            var results = new List<Transform>();
            foreach (Transform child in parent)
            {
                _GetChildrenRecursive(child, results);
            }
            return results;
        }

        /// <summary>
        /// 根据标记得到物体的某个组件.
        /// </summary>
        /// <typeparam name="T">需要得到的组件类型.</typeparam>
        /// <param name="tag">标记类型.</param>
        /// <returns>物体的组件.</returns>
        public static T GetComponent<T>(string tag) where T : Component
        {
            // GameObject.FindWithTag returns one active object with the tag, so only that object
            // is searched; a missing object is logged and null returned.
            var go = GameObject.FindWithTag(tag);
            if (go == null)
            {
                Debug.Log("No GameObject tagged as " + tag + " was found.");
                return null;
            }
            return go.GetComponent<T>();
        }

        /// <summary>
        /// 在相应的物体及其父物体中找到某个组件.
        /// </summary>
        /// <typeparam name="T">需要得到的组件类型.</typeparam>
        /// <param name="c">相应物体上的组件.</param>
        /// <returns>物体的组件.</returns>
        public static T GetComponentInParent<T>(Component c) where T : Component
        {
            // Delegates to the GameObject overload, starting the upward search at the component's
            // own object.
            return GetComponentInParent<T>(c.gameObject);
        }

        /// <summary>
        /// 在相应的物体及其父物体中找到某个组件.
        /// </summary>
        /// <typeparam name="T">需要得到的组件类型.</typeparam>
        /// <param name="go">相应物体.</param>
        /// <returns>物体的组件.</returns>
        public static T GetComponentInParent<T>(GameObject go) where T : Component
        {
            // Checks go first, then each ancestor in turn, and returns the nearest match; once the
            // root's parent is reached the loop ends with null.
            Component component = null;
            while (go != null && component == null)
            {
                component = go.GetComponent(typeof (T));
                if (component == null)
                {
                    var tempParent = go.transform.parent;
                    // Setting go to null when there is no parent is what ends the loop at the
                    // hierarchy root.
                    go = tempParent != null ? tempParent.gameObject : null;
                }
            }
            return component as T;
        }

        /// <summary>
        /// 递归得到obj及其子节点中的组件.
        /// </summary>
        /// <typeparam name="TComp">需要得到的组建类型.</typeparam>
        /// <param name="obj">The object.</param>
        /// <returns>返回的组件集合.</returns>
        public static List<TComp> GetComponentsInChildrenRecursive<TComp>(Transform obj) where TComp : Component
        {
            // Unlike GetChildrenRecursive, this includes obj itself, so a component on obj comes
            // first in the list.
            var results = new List<TComp>();
            _GetComponentsInChildrenRecursive(obj, results);
            return results;
        }

        /// <summary>
        /// 得到某个物体的全名(在场景中的名字).
        /// </summary>
        /// <param name="go">物体.</param>
        /// <returns>物体的全名.</returns>
        public static string GetGameObjectFullName(GameObject go)
        {
            // A null object yields an empty string instead of a path.
            if (go == null)
            {
                return string.Empty;
            }
            var trans = go.transform;
            // Builds the path bottom-up, prepending "/name" for each ancestor; example: Head under
            // Player under World gives "/World/Player/Head".
            string name = "/" + trans.name;
            while (trans.parent != null)
            {
                trans = trans.parent;
                name = "/" + trans.name + name;
            }
            return name;
        }

        /// <summary>
        /// Builds the slash-separated path from relativeTo down to go, without relativeTo's own
        /// name; example: for World/Player/Head relative to World the result is "Player/Head".
        /// </summary>
        public static string GetGameObjectRelativeName(GameObject go, GameObject relativeTo)
        {
            if (go == null)
            {
                return string.Empty;
            }

            var trans = go.transform;
            var to = relativeTo == null ? null : relativeTo.transform;
            var name = string.Empty;

            // Stops either at relativeTo or above the root; when go is relativeTo the loop never
            // runs and the result is an empty string.
            while (trans != to && trans != null)
            {
                // The first name has no slash, so no trailing slash appears; later names are
                // prepended with one.
                if (name == string.Empty)
                {
                    name = trans.name;
                }
                else
                {
                    name = trans.name + "/" + name;
                }
                trans = trans.parent;
            }

            // When relativeTo is null or not an ancestor, the walk reaches the root, and the
            // leading slash marks the path as absolute; example: World/Player/Head relative to
            // null gives "/World/Player/Head".
            if (trans == null)
            {
                // Didn't find that object in the path.
                name = "/" + name;
            }

            return name;
        }

        /// <summary>
        /// 得到一个对象对应的显示字符串.
        /// </summary>
        /// <param name="obj">对象.</param>
        /// <returns>字符串.</returns>
        public static string GetObjectFullName(UnityEngine.Object obj)
        {
            // Components are shown as their object's full path plus "|" and the runtime type name,
            // e.g. "/World/Player|Rigidbody"; GameObjects give just the path.
            if (obj != null)
            {
                if (obj is Component)
                {
                    Component comp = obj as Component;
                    return GetGameObjectFullName(comp.gameObject) + "|" + comp.GetType().Name;
                }
                else if (obj is GameObject)
                {
                    GameObject go = obj as GameObject;
                    return GetGameObjectFullName(go);
                }
            }
            // Null objects and Unity objects that are neither Component nor GameObject, such as
            // assets, yield an empty string.
            return string.Empty;
        }

        /// <summary>
        /// 判断两个数组里面的顺序无关.
        /// </summary>
        /// <typeparam name="TType">数组类型.</typeparam>
        /// <param name="left">数组一.</param>
        /// <param name="right">数组二.</param>
        /// <param name="compare">比较函数.</param>
        /// <returns>返回数组里面是否有相同的元素(顺序无关).</returns>
        public static bool IsArrayTheSameIgnoreOrder<TType>(TType[] left, TType[] right, Func<TType, TType, bool> compare)
        {
            // Two null arrays count as equal, while one null and one non-null array count as
            // different.
            if (left == null && right == null)
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }

            // Arrays of different length are rejected before any compare call is made.
            if (left.Length != right.Length)
            {
                return false;
            }
            // One flag per right element records whether an earlier left element has already
            // claimed it.
            bool[] matched = new bool[right.Length];
            // Example with equality as compare: left [1, 1, 2] and right [1, 2, 2]; the first 1
            // claims right[0], the second 1 finds no unclaimed 1, so the result is false.
            for (int j = 0; j < left.Length; j++)
            {
                bool foundSame = false;
                for (int k = 0; k < right.Length; k++)
                {
                    // Each left element takes a right element not matched yet, checked with the
                    // caller's compare function, so repeated values must repeat as often.
                    if (!foundSame && !matched[k] && compare(left[j], right[k]))
                    {
                        foundSame = matched[k] = true;
                    }
                }
                // Returns false as soon as any left element finds no partner, so later elements
                // are not checked.
                if (foundSame == false)
                {
                    return false;
                }
            }

            // Reached only when every left element claimed a distinct right element; with equal
            // lengths, every right element has then been claimed.
            return true;
        }

        public static void OpenBrowserPopup(string text)
        {
        }

        /// <summary>
        /// 得到布尔值.
        /// </summary>
        /// <param name="value">值.</param>
        /// <returns>布尔值.</returns>
        public static bool ParseAsBool(string value)
        {
            // Null or empty text is false rather than an error.
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            // "1" counts as true even with surrounding whitespace, which bool.TryParse alone would
            // reject.
            if (value.Trim() == "1")
            {
                return true;
            }
            bool result;
            // Any text bool.TryParse cannot read, such as "yes" or "0", leaves result at its
            // default of false, so this never throws.
            bool.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// 把字符串转换为对象(只限于Float,Int,Boolean,string，Enum, 数组不行).
        /// </summary>
        /// <param name="type">类型.</param>
        /// <param name="val">字符串.</param>
        /// <returns>得到的对象.</returns>
        public static object ParseStringToValue(Type type, string val)
        {
            // Null or empty text returns null for every type, including value types such as int.
            if (!string.IsNullOrEmpty(val))
            {
                if (typeof(float).Equals(type))
                {
                    // Parsing uses the invariant culture, so "1.5" reads the same on every system
                    // locale; text that is not a number makes float.Parse and int.Parse throw.
                    return float.Parse(val, CultureInfo.InvariantCulture);
                }
                if (typeof(int).Equals(type))
                {
                    return int.Parse(val, CultureInfo.InvariantCulture);
                }
                if (typeof(bool).Equals(type))
                {
                    // Booleans go through ParseAsBool, so bad input becomes false instead of an
                    // exception.
                    return ParseAsBool(val);
                }
                if (typeof(string).Equals(type))
                {
                    return val;
                }
                if (type.IsEnum)
                {
                    // Enum.Parse matches member names case-sensitively and throws when the name is
                    // not defined in the enum.
                    return Enum.Parse(type, val);
                }
                // Any other type, arrays included, is only logged and falls through to return
                // null.
                Debug.LogWarning(type + ": " + val);
            }
            return null;
        }

        /// <summary>
        /// 把整个物件树设成在一个层.
        /// </summary>
        /// <param name="go">根节点.</param>
        /// <param name="layer">图层.</param>
        public static void SetLayerTree(GameObject go, int layer)
        {
            // Delegates to the Transform overload, which changes the root as well as all
            // descendants.
            SetLayerTree(go.transform, layer);
        }

        /// <summary>
        /// 把整个物件树设成在一个层.
        /// </summary>
        /// <param name="trans">根节点.</param>
        /// <param name="layer">图层.</param>
        public static void SetLayerTree(Transform trans, int layer)
        {
            // Sets the node's own layer before recursing, so the root and every descendant at any
            // depth end up on the same layer.
            trans.gameObject.layer = layer;
            foreach (Transform child in trans)
            {
                SetLayerTree(child, layer);
            }
        }

        /// <summary>
        /// 设置父物体.
        /// </summary>
        /// <param name="parent">父亲节点.</param>
        /// <param name="child">孩子节点.</param>
        /// <param name="options">模式.</param>
        public static void SetParent(GameObject parent, GameObject child, ParentOptions options)
        {
            // Delegates to the Transform overload with the same options.
            SetParent(parent.transform, child.transform, options);
        }

        /// <summary>
        /// 设置父物体.
        /// </summary>
        /// <param name="parent">父亲节点.</param>
        /// <param name="child">孩子节点.</param>
        /// <param name="options">模式.</param>
        public static void SetParent(Transform parent, Transform child, ParentOptions options)
        {
            // Assigning Transform.parent keeps the world pose, so the local values are saved and
            // restored afterwards; example: a child at local (1,0,0) under a parent at the origin,
            // moved under a parent at (5,0,0), keeps local (1,0,0) here and ends up at world
            // (6,0,0).
            if ((options & ParentOptions.PreserveLocalTransform) == ParentOptions.PreserveLocalTransform)
            {
                var localPos = child.localPosition;
                var localScale = child.localScale;
                var localRot = child.localRotation;
                child.parent = parent;
                child.localPosition = localPos;
                child.localScale = localScale;
                child.localRotation = localRot;
            }
            else
            {
                // Without the flag the world pose is kept instead, so in the same example the
                // child stays at world (1,0,0) and gets local (-4,0,0).
                child.parent = parent;
            }

            // The layer copy happens after reparenting and reaches the child's whole subtree
            // through SetLayerTree.
            if ((options & ParentOptions.SetParentLayer) == ParentOptions.SetParentLayer)
            {
                SetLayerTree(child, parent.gameObject.layer);
            }
        }

        /// <summary>
        /// 设置父亲节点但是相对位移保持不变.
        /// </summary>
        /// <param name="parent">父亲节点.</param>
        /// <param name="child">孩子节点.</param>
        public static void SetParentPreserveLocal(GameObject parent, GameObject child)
        {
            SetParentPreserveLocal(parent.transform, child.transform);
        }

        /// <summary>
        /// 设置父亲节点但是相对位移保持不变.
        /// </summary>
        /// <param name="parent">父亲节点.</param>
        /// <param name="child">孩子节点.</param>
        public static void SetParentPreserveLocal(Transform parent, Transform child)
        {
            // Does the same as SetParent with only PreserveLocalTransform: the local position,
            // scale and rotation are saved before the parent change and written back after it.
            var localPos = child.localPosition;
            var localScale = child.localScale;
            var localRot = child.localRotation;
            child.parent = parent;
            child.localPosition = localPos;
            child.localScale = localScale;
            child.localRotation = localRot;
        }
        #endregion <<< From ZLibUtils >>>

        /// <summary>
        /// True only on the OSX and Windows web player platforms; every other platform returns
        /// false.
        /// </summary>
        public static bool IsWebPlayer
        {
            get
            {
                return
                    Application.platform == RuntimePlatform.OSXWebPlayer ||
                    Application.platform == RuntimePlatform.WindowsWebPlayer;
            }
        }
    }
}
