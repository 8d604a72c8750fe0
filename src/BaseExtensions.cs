/*
 * Extension methods that read and write a Transform's world position, local position, Euler
 * rotation and local scale, one axis, two axes or all three at a time. Each setter builds a whole
 * new Vector3 from the current value and assigns it back, because the components of the property's
 * returned struct cannot be changed in place. With add false the given values replace those axes;
 * with add true they are added to the current values. Either way the axes not named keep their
 * current values. The Vector2 overloads unpack their argument and forward to the float overloads,
 * so all logic sits in the float versions.
 */
using UnityEngine;


namespace Game
{
    public static class BaseExtensions
    {

        /// <summary>
        /// Reads the world-space position, which includes all parent offsets, rotations and scales.
        /// </summary>
        public static Vector3 GetPos(this Transform t) { return t.position * 1; }
        public static Vector2 GetPosXY(this Transform t) { return new Vector2(t.position.x, t.position.y); }
        /// <summary>
        /// Example: x is 2; SetPosX(3) gives x 3, while SetPosX(3, true) gives x 5. Y and z are
        /// written back unchanged.
        /// </summary>
        public static void SetPosX(this Transform t, float x, bool add = false) { t.position = add ? new Vector3(t.position.x + x, t.position.y, t.position.z) : new Vector3(x, t.position.y, t.position.z); }
        public static void SetPosY(this Transform t, float y, bool add = false) { t.position = add ? new Vector3(t.position.x, t.position.y + y, t.position.z) : new Vector3(t.position.x, y, t.position.z); }
        public static void SetPosZ(this Transform t, float z, bool add = false) { t.position = add ? new Vector3(t.position.x, t.position.y, t.position.z + z) : new Vector3(t.position.x, t.position.y, z); }
        public static void SetPosXY(this Transform t, Vector2 pos, bool add = false) { SetPosXY(t, pos.x, pos.y, add); }
        public static void SetPosXY(this Transform t, float x, float y, bool add = false) { t.position = add ? new Vector3(t.position.x + x, t.position.y + y, t.position.z) : new Vector3(x, y, t.position.z); }
        /// <summary>
        /// The Vector2's y component drives the z axis here, so pos (1, 4) sets x 1 and z 4 while
        /// the height y is kept.
        /// </summary>
        public static void SetPosXZ(this Transform t, Vector2 pos, bool add = false) { SetPosXZ(t, pos.x, pos.y, add); }
        public static void SetPosXZ(this Transform t, float x, float z, bool add = false) { t.position = add ? new Vector3(t.position.x + x, t.position.y, t.position.z + z) : new Vector3(x, t.position.y, z); }
        public static void SetPos(this Transform t, Vector3 pos, bool add = false) { SetPos(t, pos.x, pos.y, pos.z, add); }
        public static void SetPos(this Transform t, float x, float y, float z, bool add = false) { t.position = add ? new Vector3(t.position.x + x, t.position.y + y, t.position.z + z) : new Vector3(x, y, z); }

        /// <summary>
        /// Local values are relative to the parent and equal the world values only when there is no
        /// parent.
        /// </summary>
        public static Vector3 GetLocalPos(this Transform t) { return t.localPosition * 1; }
        public static Vector2 GetLocalPosXY(this Transform t) { return new Vector2(t.localPosition.x, t.localPosition.y); }
        public static void SetLocalPosX(this Transform t, float x, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x + x, t.localPosition.y, t.localPosition.z) : new Vector3(x, t.localPosition.y, t.localPosition.z); }
        public static void SetLocalPosY(this Transform t, float y, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x, t.localPosition.y + y, t.localPosition.z) : new Vector3(t.localPosition.x, y, t.localPosition.z); }
        public static void SetLocalPosZ(this Transform t, float z, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z + z) : new Vector3(t.localPosition.x, t.localPosition.y, z); }
        public static void SetLocalPosXY(this Transform t, Vector2 pos, bool add = false) { SetLocalPosXY(t, pos.x, pos.y, add); }
        public static void SetLocalPosXY(this Transform t, float x, float y, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x + x, t.localPosition.y + y, t.localPosition.z) : new Vector3(x, y, t.localPosition.z); }
        /// <summary>
        /// As with SetPosXZ, the Vector2's y goes to the local z axis.
        /// </summary>
        public static void SetLocalPosXZ(this Transform t, Vector2 pos, bool add = false) { SetLocalPosXZ(t, pos.x, pos.y, add); }
        public static void SetLocalPosXZ(this Transform t, float x, float z, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x + x, t.localPosition.y, t.localPosition.z + z) : new Vector3(x, t.localPosition.y, z); }
        public static void SetLocalPos(this Transform t, Vector3 pos, bool add = false) { SetLocalPos(t, pos.x, pos.y, pos.z, add); }
        public static void SetLocalPos(this Transform t, float x, float y, float z, bool add = false) { t.localPosition = add ? new Vector3(t.localPosition.x + x, t.localPosition.y + y, t.localPosition.z + z) : new Vector3(x, y, z); }

        /// <summary>
        /// Unity derives Euler angles from the stored quaternion, so the values read back are
        /// typically in the 0 to 360 range and may differ from the angles that were set.
        /// </summary>
        public static Vector3 GetRotation(this Transform t) { return t.eulerAngles * 1; }
        public static void SetRotationX(this Transform t, float x, bool add = false) { t.eulerAngles = add ? new Vector3(t.eulerAngles.x + x, t.eulerAngles.y, t.eulerAngles.z) : new Vector3(x, t.eulerAngles.y, t.eulerAngles.z); }
        /// <summary>
        /// With add true the sum can pass 360; for example, y 350 plus 20 writes 370, which Unity
        /// stores as a rotation and later reads back as 10.
        /// </summary>
        public static void SetRotationY(this Transform t, float y, bool add = false) { t.eulerAngles = add ? new Vector3(t.eulerAngles.x, t.eulerAngles.y + y, t.eulerAngles.z) : new Vector3(t.eulerAngles.x, y, t.eulerAngles.z); }
        public static void SetRotationZ(this Transform t, float z, bool add = false) { t.eulerAngles = add ? new Vector3(t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z + z) : new Vector3(t.eulerAngles.x, t.eulerAngles.y, z); }
        public static void SetRotation(this Transform t, Vector3 rot, bool add = false) { SetRotation(t, rot.x, rot.y, rot.z, add); }
        /// <summary>
        /// With add false all three angles are replaced; with add true each is offset from the
        /// current reading.
        /// </summary>
        public static void SetRotation(this Transform t, float x, float y, float z, bool add = false) { t.eulerAngles = add ? new Vector3(t.eulerAngles.x + x, t.eulerAngles.y + y, t.eulerAngles.z + z) : new Vector3(x, y, z); }

        /// <summary>
        /// Same as GetRotation, but the angles are relative to the parent's rotation.
        /// </summary>
        public static Vector3 GetLocalRotation(this Transform t) { return t.localEulerAngles * 1; }
        public static void SetLocalRotationX(this Transform t, float x, bool add = false) { t.localEulerAngles = add ? new Vector3(t.localEulerAngles.x + x, t.localEulerAngles.y, t.localEulerAngles.z) : new Vector3(x, t.localEulerAngles.y, t.localEulerAngles.z); }
        public static void SetLocalRotationY(this Transform t, float y, bool add = false) { t.localEulerAngles = add ? new Vector3(t.localEulerAngles.x, t.localEulerAngles.y + y, t.localEulerAngles.z) : new Vector3(t.localEulerAngles.x, y, t.localEulerAngles.z); }
        public static void SetLocalRotationZ(this Transform t, float z, bool add = false) { t.localEulerAngles = add ? new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, t.localEulerAngles.z + z) : new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, z); }
        public static void SetLocalRotation(this Transform t, Vector3 rot, bool add = false) { SetLocalRotation(t, rot.x, rot.y, rot.z, add); }
        public static void SetLocalRotation(this Transform t, float x, float y, float z, bool add = false) { t.localEulerAngles = add ? new Vector3(t.localEulerAngles.x + x, t.localEulerAngles.y + y, t.localEulerAngles.z + z) : new Vector3(x, y, z); }

        /// <summary>
        /// Returns only the x and y scale and drops z.
        /// </summary>
        public static Vector2 GetLocalScaleXY(this Transform t) { return new Vector2(t.localScale.x, t.localScale.y); }
        public static Vector3 GetLocalScale(this Transform t) { return t.localScale * 1; }
        public static void SetLocalScaleX(this Transform t, float x, bool add = false) { t.localScale = add ? new Vector3(t.localScale.x + x, t.localScale.y, t.localScale.z) : new Vector3(x, t.localScale.y, t.localScale.z); }
        public static void SetLocalScaleY(this Transform t, float y, bool add = false) { t.localScale = add ? new Vector3(t.localScale.x, t.localScale.y + y, t.localScale.z) : new Vector3(t.localScale.x, y, t.localScale.z); }
        public static void SetLocalScaleZ(this Transform t, float z, bool add = false) { t.localScale = add ? new Vector3(t.localScale.x, t.localScale.y, t.localScale.z + z) : new Vector3(t.localScale.x, t.localScale.y, z); }
        /// <summary>
        /// Applies one value to both x and y for uniform 2D scaling; for example, 2 gives (2, 2,
        /// z). With add true, 0.5 grows both axes by 0.5.
        /// </summary>
        public static void SetLocalScaleXY(this Transform t, float scaleXY, bool add = false) { SetLocalScaleXY(t, scaleXY, scaleXY, add); }
        public static void SetLocalScaleXY(this Transform t, Vector2 scale, bool add = false) { SetLocalScaleXY(t, scale.x, scale.y, add); }
        /// <summary>
        /// Scale can be set to zero or negative here because no range is checked.
        /// </summary>
        public static void SetLocalScaleXY(this Transform t, float x, float y, bool add = false) { t.localScale = add ? new Vector3(t.localScale.x + x, t.localScale.y + y, t.localScale.z) : new Vector3(x, y, t.localScale.z); }
        public static void SetLocalScale(this Transform t, Vector3 scale, bool add = false) { SetLocalScale(t, scale.x, scale.y, scale.z, add); }
        /// <summary>
        /// With add true the values are summed with the current scale, not multiplied; (1, 1, 1)
        /// with add (1, 1, 1) becomes (2, 2, 2).
        /// </summary>
        public static void SetLocalScale(this Transform t, float x, float y, float z, bool add = false) { t.localScale = add ? new Vector3(t.localScale.x + x, t.localScale.y + y, t.localScale.z + z) : new Vector3(x, y, z); }

        /// <summary>
        /// The world position is converted to a Vector2, so only x and y move and SetPosXY keeps z.
        /// Example: position (0, 0, 5), target (3, 4), delta 1 gives (0.6, 0.8, 5). A delta at
        /// least as large as the remaining distance lands exactly on the target.
        /// </summary>
        public static void MoveTowards(this Transform t, Vector2 to, float maxDistanceDelta) { SetPosXY(t, Vector2.MoveTowards(t.position, to, maxDistanceDelta)); }
        /// <summary>
        /// Moves along all three axes by at most maxDistanceDelta. Passing a Vector3 target selects
        /// this overload, not the 2D one.
        /// </summary>
        public static void MoveTowards(this Transform t, Vector3 to, float maxDistanceDelta) { SetPos(t, Vector3.MoveTowards(t.position, to, maxDistanceDelta)); }
        /// <summary>
        /// Measures only in the xy plane; the Transform's z is dropped by the conversion, so (0, 0,
        /// 9) to (3, 4) gives 5.
        /// </summary>
        public static float DistanceTo(this Transform t, Vector2 to) { return Vector2.Distance(t.position, to); }
        public static float DistanceTo(this Transform t, Vector3 to) { return Vector3.Distance(t.position, to); }

    }
}
