/*
 * Places copies of a prefab along a path from startPoint to endPoint as children of pointsParent,
 * and draws the same path as cyan gizmo lines in the editor. The curve type depends on which
 * control objects are assigned: both give a cubic Bézier, only bezierPoint1 gives a quadratic one,
 * and anything else gives a straight line. The number of samples comes from the straight-line
 * distance between the end points divided by pointDistance, so a curved path gets the same count
 * as a straight one of equal span. GeneratePath runs on Awake and deletes any existing children
 * before it places new ones.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class PathGenerator : MonoBehaviour
    {
        /// <summary>
        /// Spacing used to derive the sample count from the straight-line distance; for example, a
        /// span of 1.0 gives 1.0 / 0.07 = 14.28, which is rounded up to 15 points.
        /// </summary>
        [SerializeField] private float pointDistance = 0.07f;
        [SerializeField] private GameObject pathElementPrefab;
        [SerializeField] private GameObject startPoint;
        [SerializeField] private GameObject endPoint;
        [SerializeField] private GameObject bezierPoint1;
        [SerializeField] private GameObject bezierPoint2;
        [SerializeField] private GameObject pointsParent;

        /// <summary>
        /// Builds the path as soon as the object loads, so the children present in the scene are
        /// replaced at runtime.
        /// </summary>
        public void Awake()
        {
            GeneratePath();
        }

        public void RemovePath()
        {
            // Walks from the last child down because DestroyImmediate removes each child at once
            // and shrinks childCount, and counting down keeps the remaining indices valid.
            for (var i = pointsParent.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(pointsParent.transform.GetChild(i).gameObject);
            }
        }

        public void GeneratePath()
        {
            // Remove path before regenerating it
            for (var i = pointsParent.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(pointsParent.transform.GetChild(i).gameObject);
            }

            // Reinstatiate the path
            var pathPoints =
                Mathf.CeilToInt(Vector3.Distance(startPoint.transform.position, endPoint.transform.position) /
                                pointDistance);
            // If only bezierPoint2 is assigned, it is ignored and the linear branch runs.
            if (bezierPoint1 != null && bezierPoint2 != null)
            {
                // t is i / pathPoints, so it runs from 0 up to (n-1)/n and no element is placed at
                // t = 1; with 15 points the last t is 14/15.
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = BezierCubic(startPoint.transform.position, bezierPoint1.transform.position,
                        bezierPoint2.transform.position, endPoint.transform.position, (float) i / pathPoints);

                    // Each element is created under pointsParent and then moved to the sampled
                    // world position.
                    var pointObject = Instantiate(pathElementPrefab, pointsParent.transform);
                    pointObject.transform.position = point;
                }
            }
            else if (bezierPoint1 != null)
            {
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = BezierQuadratic(startPoint.transform.position, bezierPoint1.transform.position,
                        endPoint.transform.position, (float) i / pathPoints);
                    var pointObject = Instantiate(pathElementPrefab, pointsParent.transform);
                    pointObject.transform.position = point;
                }
            }
            else
            {
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = Linear(startPoint.transform.position, endPoint.transform.position,
                        (float) i / pathPoints);
                    var pointObject = Instantiate(pathElementPrefab, pointsParent.transform);
                    pointObject.transform.position = point;
                }
            }
        }

        /// <summary>
        /// Recomputes the same sample count and curve as GeneratePath, but draws segments between
        /// consecutive samples starting from startPoint. The first segment has zero length, and the
        /// last one ends at t = (n-1)/n rather than at endPoint.
        /// </summary>
        private void OnDrawGizmos()
        {
            var pathPoints =
                Mathf.CeilToInt(Vector3.Distance(startPoint.transform.position, endPoint.transform.position) /
                                pointDistance);
            var lastPoint = startPoint.transform.position;
            if (bezierPoint1 != null && bezierPoint2 != null)
            {
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = BezierCubic(startPoint.transform.position, bezierPoint1.transform.position,
                        bezierPoint2.transform.position, endPoint.transform.position, (float) i / pathPoints);

                    Gizmos.color = Color.cyan;
                    Gizmos.DrawLine(lastPoint, point);
                    lastPoint = point;
                }
            }
            else if (bezierPoint1 != null)
            {
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = BezierQuadratic(startPoint.transform.position, bezierPoint1.transform.position,
                        endPoint.transform.position, (float) i / pathPoints);

                    Gizmos.color = Color.cyan;
                    Gizmos.DrawLine(lastPoint, point);
                    lastPoint = point;
                }
            }
            else
            {
                for (var i = 0; i < pathPoints; i++)
                {
                    var point = Linear(startPoint.transform.position, endPoint.transform.position,
                        (float) i / pathPoints);

                    Gizmos.color = Color.cyan;
                    Gizmos.DrawLine(lastPoint, point);
                    lastPoint = point;
                }
            }
        }

        // Linear
        public Vector3 Linear(Vector3 a, Vector3 b, float t)
        {
            // Vector3.Lerp clamps t to 0..1 and keeps the interpolated z, unlike the Bézier
            // methods below.
            return Vector3.Lerp(a, b, t);
        }

        // Quadratic order
        public Vector3 BezierQuadratic(Vector3 a, Vector3 b, Vector3 c, float t)
        {
            // Uses the quadratic Bernstein weights (1-t)², 2(1-t)t and t² on x and y only; at t =
            // 0.5 the weights are 0.25, 0.5 and 0.25.
            var p = new Vector3();
            var r = 1 - t;
            p.x = r * r * a.x + 2 * r * t * b.x + t * t * c.x;
            p.y = r * r * a.y + 2 * r * t * b.y + t * t * c.y;
            // z is forced to 0, so curved paths always lie on the z = 0 plane whatever the control
            // objects' depth.
            p.z = 0;
            return p;
        }

        // Cubic order
        public Vector3 BezierCubic(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
        {
            // Uses the cubic Bernstein weights (1-t)³, 3(1-t)²t, 3(1-t)t² and t³; at t = 0.5 they
            // are 0.125, 0.375, 0.375 and 0.125. As with the quadratic case, z is set to 0.
            var p = new Vector3();
            var r = 1 - t;
            p.x = Mathf.Pow(r, 3) * a.x + 3 * Mathf.Pow(r, 2) * t * b.x + 3 * r * Mathf.Pow(t, 2) * c.x +
                  Mathf.Pow(t, 3) * d.x;
            p.y = Mathf.Pow(r, 3) * a.y + 3 * Mathf.Pow(r, 2) * t * b.y + 3 * r * Mathf.Pow(t, 2) * c.y +
                  Mathf.Pow(t, 3) * d.y;
            p.z = 0;
            return p;
        }
    }
}
