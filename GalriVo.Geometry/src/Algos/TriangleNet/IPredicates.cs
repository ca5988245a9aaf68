using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet
{
  /// <summary>
  /// Orientation and circle tests used by the triangulator. For example, a(0,0), b(1,0), c(0,1) is
  /// counterclockwise, and CounterClockwise returns about 1, twice the area of 0.5.
  /// </summary>
  internal interface IPredicates
  {
    // For a triangle abc, if the points a, b, and c are in
    // counterclockwise order, returns a positive; if the points
    // are in clockwise order, returns a negative; if the points are
    // collinear, returns zero.

    // The result is also a rough approximation of twice the signed
    // area of the triangle defined by the three points.

    double CounterClockwise(Point a, Point b, Point c);

    // For a triangle abc, if d (= p) lies to the left of the oriented line 
    // connecting a to b [and the triangle abc is positively oriented] or if 
    // the triangle abc is negatively oriented [and d lies to the right of 
    // the oriented lince from a to b], then the result will be positve.
    // 
    // Zero will be returned if the points are co-circular. Otherwise,
    // the result will be negative.
    // 
    // Abstractly let a, b, and c always be ordered in a in a
    // counterclockwise order.
    // 
    // Run-time is order c*n where n is the dimension of the input
    double InCircle(Point a, Point b, Point c, Point p);

    // Find the circumcenter (center of the circumscribed circle) of a
    // triangle abc.
    // 
    // The result is returned both in terms of x-y coordinates and in
    // terms of the circumcenter's position on the (flattened) axis between
    // the triangle's origin (org(abc)) and destination (dest(abc)).
    Point FindCircumcenter(Point org, Point dest, Point apex, ref double xi, ref double eta);

    // Find the circumcenter (center of the circumscribed circle) of a
    // triangle abc.
    //
    // The result is returned both in terms of x-y coordinates and in
    // terms of the circumcenter's position on the (flattened) axis between
    // the triangle's origin (org) and destination (dest).
    Point FindCircumcenter(Point org, Point dest, Point apex, ref double xi, ref double eta, double offconstant);
  }
}
