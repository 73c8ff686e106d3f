/*
 * A ScriptableObject asset that holds the ball list set in the inspector and hands it out
 * read-only as IBall items.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Model;

public class BallsScriptable : ScriptableObject
{
    public const string DEFAULT_FILE_NAME = "BallScriptable";

    [SerializeField]
    private Ball[] _balls = new Ball[0];
    public IEnumerable<IBall> balls
    {
        get { return _balls.Select(b => (IBall)b); }
    }
}
