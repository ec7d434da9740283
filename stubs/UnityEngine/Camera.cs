// Stand-in for the Unity engine's Camera and RectTransformUtility (UnityEngine): written from the
// game's calls. Cameras are orthographic: screen and world points are mapped through the camera's
// transform (position, rotation), its orthographicSize (half the view height in world units) and Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        static Camera s_Main;
        static int s_MainFrame = -1;

        // The first enabled camera tagged MainCamera; if none is tagged, any enabled camera.
        // A tagged camera found is kept for the rest of the frame while it stays enabled and tagged.
        public static Camera main
        {
            get
            {
                if (s_MainFrame == Time.frameCount && s_Main != null && s_Main.isActiveAndEnabled && s_Main.CompareTag("MainCamera")) return s_Main;
                Camera any = null, tagged = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.gameObject.CompareTag("MainCamera")) { tagged = c; break; }
                    if (any == null) any = c;
                }
                s_Main = tagged ?? any;
                s_MainFrame = Time.frameCount;
                return s_Main;
            }
        }

        // z of the screen point is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = orthographicSize, halfW = halfH * aspect;
            Vector3 local = new Vector3(
                (position.x / pixelWidth * 2f - 1f) * halfW,
                (position.y / pixelHeight * 2f - 1f) * halfH,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float halfH = orthographicSize, halfW = halfH * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / halfW + 1f) / 2f * pixelWidth,
                (local.y / halfH + 1f) / 2f * pixelHeight,
                local.z);
        }
    }

    public static class RectTransformUtility
    {
        // Without a camera (a Screen Space Overlay canvas), world units are screen pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            if (cam == null)
            {
                worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
                return true;
            }
            // The point on the camera's view line that lies in the rectangle's plane.
            Vector3 near = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Vector3 forward = cam.transform.rotation * Vector3.forward;
            Vector3 normal = rect.rotation * Vector3.forward;
            float denom = Vector3.Dot(forward, normal);
            if (Mathf.Abs(denom) < 1E-06f)
            {
                worldPoint = Vector3.zero;
                return false;
            }
            float dist = Vector3.Dot(rect.position - near, normal) / denom;
            worldPoint = near + forward * dist;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
