using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// The trailing comments give the int values, and Init is 0 and the default.
    /// </summary>
    public enum E_EventType
    {
        Init,            // 0 : 초기화용 ,  아무것도안되는것
        Camera,          // 1 : Camera 작용 
        FadeIn,          // 2 : 느리게 보이기
        FadeOut,         // 3 : 느리게 가리기.
        Hero,            // 4 : GetSplit , PlayAnimation
    }
}
