using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum BacayStatus
{
    ChoVanMoi = 0,
    DatCuoc = 1,
    LatBai = 2,
}
