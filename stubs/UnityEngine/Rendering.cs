// Stand-ins for Unity's cameras, canvases, renderers, meshes and lights: plain holders of their state; nothing is
// drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using EngineStandIn;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The enabled camera tagged MainCamera; the scene would have held one, so a blank one stands in.
        public static Camera main
        {
            get
            {
                var found = Host.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
                return found ?? Placeholders.MainCamera();
            }
        }

        // An orthographic camera at its position looking along z, five world units from the screen's middle to its
        // top edge, as Unity's default is.
        const float OrthographicSize = 5f;

        public RenderTexture targetTexture { get; set; }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unit = 2f * OrthographicSize / Screen.height;
            var p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }

        public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        // The screen point in the rectangle's own space, through the camera (none: screen space overlay).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public Material[] materials { get; set; } = new Material[0];
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        // The sprite's rectangle in world units, at the object's position.
        public Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                var size = sprite.rect.size / sprite.pixelsPerUnit;
                return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(size.x, size.y, 0f)));
            }
        }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point)
        {
            var d = point - center;
            return Mathf.Abs(d.x) <= size.x / 2f && Mathf.Abs(d.y) <= size.y / 2f && Mathf.Abs(d.z) <= size.z / 2f;
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    // A mesh's data as set: vertices, uvs, normals and the triangles of each submesh.
    public sealed class Mesh : Object
    {
        List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];

        public int subMeshCount { get { return submeshes.Count; } }

        public int[] triangles
        {
            get { return submeshes.SelectMany(t => t).ToArray(); }
            set { submeshes = new List<int[]> { value ?? new int[0] }; }
        }

        // Nothing is lit or culled here.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }

        public int[] GetTriangles(int submesh) { return (int[])submeshes[submesh].Clone(); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            while (submeshes.Count <= submesh) submeshes.Add(new int[0]);
            submeshes[submesh] = (int[])triangles.Clone();
        }

        // Each instance's vertices moved by its matrix; one submesh per instance unless merged.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            var verts = new List<Vector3>();
            var uvs = new List<Vector2>();
            var norms = new List<Vector3>();
            var parts = new List<int[]>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                var offset = verts.Count;
                verts.AddRange(c.mesh.vertices.Select(v => c.transform.MultiplyPoint3x4(v)));
                uvs.AddRange(c.mesh.uv);
                norms.AddRange(c.mesh.normals.Select(n => c.transform.MultiplyVector(n).normalized));
                for (int m = 0; m < c.mesh.subMeshCount; m++) parts.Add(c.mesh.submeshes[m].Select(i => i + offset).ToArray());
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            normals = norms.ToArray();
            submeshes = mergeSubMeshes ? new List<int[]> { parts.SelectMany(t => t).ToArray() } : parts;
            if (submeshes.Count == 0) submeshes.Add(new int[0]);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    // A transform's matrix: the top three rows of an affine 4x4 matrix, row by row.
    public struct Matrix4x4
    {
        float[] m;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4 { m = new[] { x.x, y.x, z.x, pos.x, x.y, y.y, z.y, pos.y, x.z, y.z, z.z, pos.z } };
        }

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            var r = new float[12];
            for (int row = 0; row < 3; row++)
                for (int col = 0; col < 4; col++)
                    r[row * 4 + col] = a.m[row * 4] * b.m[col] + a.m[row * 4 + 1] * b.m[4 + col] + a.m[row * 4 + 2] * b.m[8 + col] + (col == 3 ? a.m[row * 4 + 3] : 0f);
            return new Matrix4x4 { m = r };
        }

        public Vector3 MultiplyVector(Vector3 v) { return new Vector3(m[0] * v.x + m[1] * v.y + m[2] * v.z, m[4] * v.x + m[5] * v.y + m[6] * v.z, m[8] * v.x + m[9] * v.y + m[10] * v.z); }

        public Vector3 MultiplyPoint3x4(Vector3 point) { return MultiplyVector(point) + new Vector3(m[3], m[7], m[11]); }
    }

    public sealed class MeshCollider : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class Light : Behaviour
    {
        public float range { get; set; } = 10f;
    }

    // The old GUI layer's texture: holds its colour; a screen point is on it inside its pixel rectangle.
    // A texture of the old GUI layer, placed by its transform in viewport units: it holds its colour and has no
    // size of its own, so no screen point is on it.
    public sealed class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public bool HitTest(Vector3 screenPosition) { return false; }
    }
}
