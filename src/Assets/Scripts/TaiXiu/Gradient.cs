/*
 * Holds a top and a bottom colour for a UI mesh effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gradient : BaseMeshEffect
{
    public Color topColor;

    public Color bottomColor;
}
