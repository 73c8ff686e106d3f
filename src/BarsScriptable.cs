/*
 * Asset holding a serialized Bar array, exposed as IBar through a Select that runs again on each
 * enumeration.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;

public class BarsScriptable : ScriptableObject
{
    public const string DEFAULT_FILE_NAME = "BarScriptable";

    [SerializeField]
    private Bar[] _bars = new Bar[0];
    public IEnumerable<IBar> bars
    {
        get { return _bars.Select(b => (IBar)b); }
    }
}
