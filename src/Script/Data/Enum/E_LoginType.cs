/*
 * Login starts at 1, so Attendance is 2 and the value 0 has no name.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_LoginType
    {
        Login = 1,
        Attendance,
    }
}
