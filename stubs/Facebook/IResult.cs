// Stand-in for the Facebook SDK for Unity: Facebook.Unity.IResult, as this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }
}
