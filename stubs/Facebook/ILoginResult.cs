// Stand-in for the Facebook SDK for Unity: Facebook.Unity.ILoginResult, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
