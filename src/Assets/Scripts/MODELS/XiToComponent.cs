/*
 * A serializable Xì tố component that adds nothing to TienLenComponent.
 */
using System;

[Serializable]
public class XiToComponent : TienLenComponent
{
}
