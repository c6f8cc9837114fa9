/*
 * Places a camera on an orbit around a ground target. SetCameraTransform rotates it by pitch angle
 * and yaw swingAngle, then backs it off focalLength along its view direction. GetMovePos turns
 * planar input into world offsets relative to that yaw. The second namespace only re-exposes the
 * same component under another name.
 */
using UnityEngine;

namespace YF.DiteScrpts.Dev
{
    /// <summary>
    /// 相机支架：相机围绕注视点 position，以俯角 angle、水平转角 swingAngle、距离 focalLength 摆放
    /// </summary>
    public class TelveTixCameraBaseMate : MonoBehaviour
    {
        /// <summary>注视点（地面上的点）</summary>
        public Vector3 position;
        /// <summary>相机到注视点的距离</summary>
        public float focalLength = 30f;
        /// <summary>俯角（绕X轴）</summary>
        public float angle = 45f;
        /// <summary>水平转角（绕Y轴）</summary>
        public float swingAngle;

        private void Awake()
        {
            // An exactly zero target counts as unset, so a real target at the world origin is also
            // replaced.
            if (position == Vector3.zero && transform != null)
            {
                // 以当前相机朝向推算注视点
                Vector3 forward = transform.forward;
                position = transform.position + forward * focalLength;
            }
        }

        /// <summary>
        /// 按 position/angle/swingAngle/focalLength 摆放相机
        /// </summary>
        public void SetCameraTransform()
        {
            Quaternion rotation = Quaternion.Euler(angle, swingAngle, 0f);
            transform.rotation = rotation;
            transform.position = position - rotation * Vector3.forward * focalLength;
        }

        /// <summary>
        /// 平面上的移动量（x、z）按水平转角换算成世界坐标，加到起始注视点上
        /// </summary>
        public Vector3 GetMovePos(Vector3 _move, Vector3 _startPos)
        {
            Vector3 plane = new Vector3(_move.x, 0f, _move.z);
            // Example: with swingAngle 90, a move of (1,0,0) becomes the world offset (0,0,-1).
            Vector3 world = Quaternion.Euler(0f, swingAngle, 0f) * plane;
            return _startPos + world;
        }
    }
}

namespace CYVEREX.DiteScrpts.Dev
{
    /// <summary>
    /// 关卡场景引用的同一个相机支架（旧命名空间）
    /// </summary>
    public class TelveTixCameraBaseMate : YF.DiteScrpts.Dev.TelveTixCameraBaseMate
    {
    }
}
