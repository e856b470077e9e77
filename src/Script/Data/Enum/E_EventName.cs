using System;

namespace Script.Data.Enum
{
    public enum E_EventName
    {
        CameraInit,             // 0 : Camera invisible , 위치 고정으로 바라보고. (Type : Camera)
        CameraRotation,         // 1 : Camera 회전 . (우선 회전 후에)
        CameraZoomIn,           // 2 : Camera 줌인             (Type : Camera)
        CameraZoomOut,          // 3 : Camera 줌 아웃

        /// <summary>
        /// Move_Portal is 4, following the camera members numbered 0 to 3 above.
        /// </summary>
        Move_Portal,
    }


}
