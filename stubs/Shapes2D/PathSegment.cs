// Stand-in for the missing part of the Shapes2D package (PathSegment): one curve of a Path shape,
// from p0 to p2 with p1 as its control point.
using System;
using UnityEngine;

namespace Shapes2D
{
    [Serializable]
    public struct PathSegment
    {
        public Vector3 p0;
        public Vector3 p1;
        public Vector3 p2;

        public PathSegment(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.p2 = p2;
        }
    }
}
