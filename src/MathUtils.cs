/*
 * Picks up to maxPointsCount random points inside rect, each at least minDistance from every
 * earlier point, by drawing candidates and rejecting those that land too close.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MathUtils
{
    public static IEnumerable<Vector2> GenerateRandomPointWithMinDistance(Rect rect, float minDistance,
        int maxPointsCount, int maxCheckIteration = 100)
    {
        var allPoints = new List<Vector2>();
        float minSquareDistance = minDistance * minDistance;

        for (int i = 0; i < maxPointsCount; ++i)
        {
            for (int j = 0; j < maxCheckIteration; ++j)
            {
                var rand = new Vector2(
                    Random.Range(rect.x, rect.x + rect.width),
                    Random.Range(rect.y, rect.y + rect.height));
                bool tooClose = allPoints.Any(p => (rand - p).sqrMagnitude < minSquareDistance);

                if (!tooClose)
                {
                    allPoints.Add(rand);
                    break;
                }

                // If a point still fails after maxCheckIteration draws, sampling stops and fewer
                // points come back; with the default 100, one hundred rejected candidates in a row
                // end the search.
                if (j >= maxCheckIteration - 1)
                    return allPoints;
            }
        }

        return allPoints;
    }
}
