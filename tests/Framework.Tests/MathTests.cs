/*
 * Checks math and utility types against values worked out by hand, using tolerances where float
 * rounding matters. The checks cover geometry (barycentric weights, Vector2D, rotation), numeric
 * helpers, formatting, easing curves, ranges, rolling averages, a quadtree, text splitting, a
 * single-builder pool and splines. Several tests also pin down edge cases such as zero vectors,
 * empty input, long.MinValue and out-of-range enum values.
 */
using System.Collections.Generic;
using Pelnevia.Framework;
using Pelnevia.Framework.Graphics;
using UnityEngine;
using Xunit;

public class MathTests : EngineTest
{
	[Fact]
	public void BarycentricWeightsFindInsideAndInterpolate()
	{
		// For (1, 1) in the triangle (0,0), (4,0), (0,4), the weight of (4,0) is 1/4 and the
		// weight of (0,4) is 1/4, so the first weight is 1 - 0.5 = 0.5. Blending the corners with
		// these weights gives back (1, 1, 0). (5, 5) lies outside because 5 + 5 > 4.
		var weights = new Barycentric(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 4), new Vector2(1, 1));
		Assert.Equal(0.5f, weights.U, 4);
		Assert.Equal(0.25f, weights.V, 4);
		Assert.Equal(0.25f, weights.W, 4);
		Assert.True(weights.IsInside);
		Assert.Equal(new Vector3(1, 1, 0), weights.Interpolate(new Vector3(0, 0, 0), new Vector3(4, 0, 0), new Vector3(0, 4, 0)));
		Assert.False(new Barycentric(new Vector2(0, 0), new Vector2(4, 0), new Vector2(0, 4), new Vector2(5, 5)).IsInside);

		// The triangle keeps the coordinates of the last ComputeCoordinates call, so IsInside
		// answers for (1, 1) and then for (-1, 1).
		var triangle = new BarycentricTriangle(new Vector2D(0, 0), new Vector2D(4, 0), new Vector2D(0, 4));
		triangle.ComputeCoordinates(new Vector2D(1, 1));
		Assert.True(triangle.IsInside);
		Assert.Equal(1f, triangle.Interpolate(new Vector2D(0, 0), new Vector2D(4, 0), new Vector2D(0, 4)).x, 4);
		triangle.ComputeCoordinates(new Vector2D(-1, 1));
		Assert.False(triangle.IsInside);
	}

	[Fact]
	public void Vector2DArithmeticAndConversions()
	{
		// With a 3-4-5 triangle, the magnitude is 5 and the normalized vector is (0.6, 0.8).
		Vector2D v = new Vector2D(3, 4);
		Assert.Equal(5f, v.magnitude);
		Assert.Equal(new Vector2D(0.6f, 0.8f).ToString(), v.normalized.ToString());
		// Casting to Vector3 puts y into z, giving (3, 0, 4). Casting back drops the Vector3's y.
		Assert.Equal(new Vector3(3, 0, 4), (Vector3)v);
		Assert.Equal(new Vector2D(3, 5).x, ((Vector2D)new Vector3(3, 9, 5)).x);
		Assert.Equal(90f, Vector2D.Angle(Vector2DPresets.Right, Vector2DPresets.Forward), 3);
		Assert.Equal(new Vector2D(2, 2).ToString(), Vector2D.Lerp(Vector2D.zero, new Vector2D(4, 4), 0.5f).ToString());

		// Slerping from (2, 0) halfway toward (0, 1) keeps length 2 and turns the vector 45
		// degrees.
		Vector2D turning = new Vector2D(2, 0);
		turning.SlerpTo(new Vector2D(0, 1), 0.5f);
		Assert.Equal(2f, turning.magnitude, 4);
		Assert.Equal(45f, Vector2D.Angle(turning, Vector2D.right), 3);

		// Normalizing a zero vector leaves it at zero.
		Vector2D zero = Vector2D.zero;
		zero.Normalize();
		Assert.Equal(0f, zero.magnitude);
	}

	[Fact]
	public void MathHelpersRotateWrapSmoothAndAverage()
	{
		// Rotating (1, 0) by 90 gives (0, 1), so the angle is in degrees and turns
		// counterclockwise.
		Vector2 rotated = MathHelpers.Rotate(new Vector2(1, 0), 90);
		Assert.Equal(0f, rotated.x, 5);
		Assert.Equal(1f, rotated.y, 5);
		// The angles are in radians: 0.1 - 6.2 = -6.1 wraps to -6.1 + 2π ≈ 0.183, while -π/2 is
		// already in range and stays unchanged.
		Assert.Equal(0.1f - 6.2f + 2 * Mathf.PI, MathHelpers.WrapAngleDifference(0.1f, 6.2f), 4);
		Assert.Equal(-Mathf.PI / 2, MathHelpers.WrapAngleDifference(-Mathf.PI / 2, 0), 4);
		Assert.Equal(0.9f, MathHelpers.SmoothLerp(1f, 0f, 0.9f, 0.01f), 4);
		Assert.Equal(0.25f, MathHelpers.ApplyDecay(1f, 0.5f, 0.02f), 4);
		// The mean of 1 to 4 is 2.5, and empty input gives 0. The median sorts first: for an even
		// count it averages the middle two, (2 + 3) / 2, and for an odd count it takes the middle
		// value, 3.
		Assert.Equal(2.5f, MathHelpers.Mean(new List<int> { 1, 2, 3, 4 }));
		Assert.Equal(0f, MathHelpers.Mean(new float[0]));
		Assert.Equal(2.5f, MathHelpers.Median(new[] { 4, 1, 3, 2 }));
		Assert.Equal(3f, MathHelpers.Median(new List<float> { 5, 3, 1 }));
	}

	[Fact]
	public void DigitCount64CountsEveryLongDigit()
	{
		// Zero counts one digit and 10^13 counts 14. Negative values count digits without the
		// sign: 19 for long.MinValue and 10 for int's minimum widened to long.
		Assert.Equal(1, MathHelpers.DigitCount64(0));
		Assert.Equal(14, MathHelpers.DigitCount64(10000000000000));
		Assert.Equal(17, MathHelpers.DigitCount64(12345678901234567));
		Assert.Equal(19, MathHelpers.DigitCount64(long.MaxValue));
		Assert.Equal(19, MathHelpers.DigitCount64(long.MinValue));
		Assert.Equal(10, MathHelpers.DigitCount64(-int.MaxValue - 1L));
	}

	[Fact]
	public void DigitFormatterPadsClampsAndSigns()
	{
		// The second argument pads with zeros but never cuts, so 12345 stays whole. A third
		// argument caps the digits, so 12345 clamps to 999. The sign sits outside the width, so
		// -42 becomes "-042".
		Assert.Equal("007", DigitFormatter.Format(7, 3));
		Assert.Equal("12345", DigitFormatter.Format(12345, 3));
		Assert.Equal("999", DigitFormatter.Format(12345, 1, 3));
		Assert.Equal("-042", DigitFormatter.Format(-42, 3, 5));
		Assert.Equal("12345678901234567", DigitFormatter.Format(12345678901234567, 1));
	}

	[Fact]
	public void EasingHandsOutEachCurve()
	{
		// At 0.5, the linear curve gives 0.5, ease-in 0.25 and ease-out 0.75. CurveEase overshoots
		// above 1 at 0.6 yet ends at 1. EaseOutSoft at 0.5 equals SoftEase at 0.75, and an unknown
		// enum value gives null.
		Assert.Equal(0.5f, Easing.GetEaseFunction(EaseType.Linear)(0, 1, 0.5f));
		Assert.Equal(0.25f, Easing.GetEaseFunction(EaseType.EaseInQuad)(0, 1, 0.5f));
		Assert.Equal(0.75f, Easing.GetEaseFunction(EaseType.EaseOutQuad)(0, 1, 0.5f));
		Assert.Equal(0.5f, Easing.GetEaseFunction(EaseType.SmoothStep)(0, 1, 0.5f));
		Assert.Equal(0.5f, Easing.GetEaseFunction(EaseType.DoubleSmoothStep)(0, 1, 0.5f));
		Assert.Equal(1f, Easing.GetEaseFunction(EaseType.SoftEase)(0, 1, 1f), 3);
		Assert.Equal(1f, Easing.GetEaseFunction(EaseType.CurveEase)(0, 1, 1f), 3);
		Assert.True(Easing.GetEaseFunction(EaseType.CurveEase)(0, 1, 0.6f) > 1f);
		Assert.Equal(Easing.SoftEase(0, 1, 0.75f), Easing.GetEaseFunction(EaseType.EaseOutSoft)(0, 1, 0.5f));
		Assert.Null(Easing.GetEaseFunction((EaseType)99));
	}

	[Fact]
	public void FloatRangeOrdersExpandsAndContains()
	{
		// The constructor orders its ends, so (3, 0) becomes 0 to 3. Expanding to 5 gives length
		// 5, yet Contains(5) is false, so the upper end is excluded. Raising Minimum to 7 pushes
		// Maximum up to 7.
		var range = new FloatRange(3, 0);
		Assert.Equal(0f, range.Minimum);
		Assert.Equal(3f, range.Maximum);
		range.Expand(5);
		Assert.Equal(5f, range.Length);
		Assert.True(range.Contains(4));
		Assert.False(range.Contains(5));
		range.Minimum = 7;
		Assert.Equal(7f, range.Maximum);
	}

	[Fact]
	public void RollingAveragesKeepTheLastValues()
	{
		// The three-slot window starts filled with zeros, so after adding 3 and 6 the average is
		// (0 + 3 + 6) / 3 = 3. After adding 9 and 12 it holds 6, 9 and 12: total 27, average 9.
		// Clear(10) fills all three slots, giving 30.
		var floats = new FloatRollingAverage();
		floats.Initialize(3);
		floats.Add(3); floats.Add(6);
		Assert.Equal(3f, floats.Average);
		floats.Add(9); floats.Add(12);
		Assert.Equal(9f, floats.Average);
		Assert.Equal(27f, floats.Total);
		floats.Clear(10);
		Assert.Equal(30f, floats.Total);

		var ints = new IntRollingAverage();
		// Initialize with a value fills both slots, so the total is 2 × 1 = 2.
		ints.Initialize(2, 1);
		Assert.Equal(2, ints.Total);
		Assert.Equal(2, ints.Add(2));

		var v2 = new Vector2RollingAverage();
		v2.Initialize(2);
		// Two zero slots plus (2, 4) average to (1, 2). Clearing to one gives a total of (2, 2).
		v2.Add(new Vector2(2, 4));
		Assert.Equal(new Vector2(1, 2), v2.Average);
		v2.Clear(Vector2.one);
		Assert.Equal(new Vector2(2, 2), v2.Total);

		var v2d = new Vector2DRollingAverage();
		v2d.Initialize(2);
		// Add returns the average: (6, 2) with one zero slot gives x = 3.
		Assert.Equal(3f, v2d.Add(new Vector2D(6, 2)).x);
		v2d.Clear(new Vector2D(1, 1));
		Assert.Equal(2f, v2d.Total.x);

		var v3 = new Vector3RollingAverage();
		// Four slots of one total (4, 4, 4). Adding (5, 5, 5) replaces one slot, so the average is
		// (3 + 5) / 4 = 2.
		v3.Initialize(4, Vector3.one);
		Assert.Equal(new Vector3(4, 4, 4), v3.Total);
		v3.Add(new Vector3(5, 5, 5));
		Assert.Equal(new Vector3(2, 2, 2), v3.Average);

		// A size of zero throws ArgumentException. Clear before Initialize throws
		// NullReferenceException.
		Assert.Throws<System.ArgumentException>(() => new FloatRollingAverage().Initialize(0));
		Assert.Throws<System.NullReferenceException>(() => new IntRollingAverage().Clear(0));
	}

	[Fact]
	public void QuadTreeFindsPointsAfterSubdividing()
	{
		var tree = new QuadTree<int>(new Rect(0, 0, 100, 100), 2, 4);
		// The eight points sit on the diagonal at 5, 15, … 75, enough to split the root into a
		// branch. The query square (0, 0, 30, 30) holds 5, 15 and 25, which are items 0 to 2. The
		// one at (70, 70) holds only 75, item 7.
		for (int i = 0; i < 8; i++) { tree.Insert(new Vector2(10 * i + 5, 10 * i + 5), i); }
		Assert.IsType<BranchNode<int>>(tree.Root);
		List<int> found = tree.Query(new Rect(0, 0, 30, 30));
		found.Sort();
		Assert.Equal(new List<int> { 0, 1, 2 }, found);
		Assert.Equal(new List<int> { 7 }, tree.Query(new Rect(70, 70, 30, 30)));
		// Clear turns the root back into an empty leaf.
		tree.Clear();
		Assert.IsType<LeafNode<int>>(tree.Root);
		Assert.Empty(tree.Query(new Rect(0, 0, 100, 100)));
	}

	[Fact]
	public void QuadTreeRectsAcrossTheCentreComeBackOnceWithDuplicateRemoval()
	{
		// The "middle" rect spans the centre, so it reaches several quadrants, and with the last
		// argument true it comes back once. The point query at (50, 50) finds it too.
		var keep = new QuadTree<string>(new Rect(0, 0, 100, 100), 1, 3, true);
		keep.Insert(new Rect(40, 40, 20, 20), "middle");
		keep.Insert(new Rect(5, 5, 5, 5), "corner");
		Assert.Equal(new List<string> { "middle" }, keep.Query(new Rect(30, 30, 40, 40)));
		Assert.Equal(new List<string> { "middle" }, keep.Query(50, 50));

		// Without duplicate removal, the whole-area query is expected to return exactly two items.
		var plain = new QuadTree<string>(new Rect(0, 0, 100, 100), 1, 3, false);
		plain.Insert(new Rect(40, 40, 20, 20), "middle");
		plain.Insert(new Rect(5, 5, 5, 5), "corner");
		Assert.Equal(2, plain.Query(new Rect(0, 0, 100, 100)).Count);
	}

	[Fact]
	public void SplitCamelCaseSplitsWordsAndAcronyms()
	{
		// A run of capitals stays together as one word until the last capital, which starts the
		// next word. The second argument replaces the space as separator.
		Assert.Equal("HTML Parser", TextFormatter.SplitCamelCase("HTMLParser"));
		Assert.Equal("Screen_Visit", TextFormatter.SplitCamelCase("ScreenVisit", '_'));
	}

	[Fact]
	public void StringBuilderPoolRefusesASecondAcquire()
	{
		// The pool holds a single builder: a second Acquire before Release throws
		// NotSupportedException. Release returns the text, and the next Acquire gets an empty
		// builder.
		StringBuilderPool.Acquire().Append("fps");
		Assert.Throws<System.NotSupportedException>(() => StringBuilderPool.Acquire());
		Assert.Equal("fps", StringBuilderPool.Release());
		Assert.Equal(0, StringBuilderPool.Acquire().Length);
		StringBuilderPool.Release();
	}

	[Fact]
	public void SplinePointsInsertSubdivideEvaluateAndSample()
	{
		GameObject holder = new GameObject("Spline");
		holder.transform.position = new Vector3(10, 0, 0);
		// The holder sits at x = 10, so the world position (14, 0, 0) given for point 1 is stored
		// locally as (4, 0, 0). Point 0, local zero, is at world (10, 0, 0).
		var spline = new Spline(Spline.SplineInterpolation.Linear, holder.transform);
		spline.InsertPoint(0, Vector3.zero, Vector3.zero, Space.Self);
		spline.InsertPoint(1, new Vector3(14, 0, 0), new Vector3(4, 0, 0), Space.World);
		Assert.Equal(new Vector3(4, 0, 0), spline.GetPoint(1).localPosition);
		Assert.Equal(new Vector3(10, 0, 0), spline.GetPoint(0).position);

		// Sampling with step 1 is expected to give six samples, starting exactly at the first
		// point and ending within 0.001 of the second.
		Vector3[] samples = spline.SampleSegment(0, 1, 1f, Space.Self);
		Assert.Equal(6, samples.Length);
		Assert.Equal(Vector3.zero, samples[0]);
		Assert.True(Vector3.Distance(new Vector3(4, 0, 0), samples[5]) < 0.001f);

		// Subdividing at 0.5 inserts a point strictly between the two ends. Evaluating the new
		// last segment at t = 1 in world space gives (14, 0, 0), and a linear tangent is unit
		// right.
		spline.SubdivideSegment(0, 0.5f);
		Assert.Equal(3, spline.PointCount);
		Assert.True(spline.GetPoint(1).localPosition.x > 0f && spline.GetPoint(1).localPosition.x < 4f);
		Assert.Equal(new Vector3(14, 0, 0), spline.EvaluatePosition(1, 2, 1f, Space.World));
		Assert.Equal(Vector3.right, spline.EvaluateTangent(1, 2, 0.5f, Space.Self));

		// This curve uses the default interpolation with opposing tangents. Subdividing at 0.5
		// must keep its shape: the old t = 0.25 and t = 0.75 positions become the midpoints of the
		// two new segments, to within 0.001.
		var curve = new Spline(holder.transform);
		curve.InsertPoint(0, Vector3.zero, new Vector3(0, 0, 3), Space.Self);
		curve.InsertPoint(1, new Vector3(4, 0, 0), new Vector3(0, 0, -3), Space.Self);
		Vector3 quarter = curve.EvaluatePosition(0, 1, 0.25f, Space.Self), threeQuarters = curve.EvaluatePosition(0, 1, 0.75f, Space.Self);
		curve.SubdivideSegment(0, 0.5f);
		Assert.True(Vector3.Distance(quarter, curve.EvaluatePosition(0, 1, 0.5f, Space.Self)) < 0.001f);
		Assert.True(Vector3.Distance(threeQuarters, curve.EvaluatePosition(1, 2, 0.5f, Space.Self)) < 0.001f);
	}
}
