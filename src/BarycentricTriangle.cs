/*
 * Holds one triangle in the x/z plane and caches its edge vectors and dot products, so each point
 * costs only two dot products. SetVertices runs from the constructor and can be called again to
 * move the triangle, refreshing the caches. ComputeCoordinates then overwrites U, V and W, which
 * IsInside and Interpolate read.
 */
using UnityEngine;
using Pelnevia.Framework;

public class BarycentricTriangle {
	
	// ---------------------------------------------------
	//  private : instance
	// ---------------------------------------------------

	// the 2D barycentric coordinate weights which are used to interpolate a vertex value.
	public float U;
	public float V;
	public float W;

	private Vector2D edgeCB;
	private Vector2D edgeCA;

	private Vector2D vertexA;
	private Vector2D vertexB;
	private Vector2D vertexC;

	private float dotCBCB;
	private float dotCACA;
	private float dotCBCA;
	/// <summary>
	/// The reciprocal of the determinant is taken once, so each point costs a multiply instead of a
	/// divide; collinear vertices make it infinite.
	/// </summary>
	private float invDenominator;

	// ---------------------------------------------------
	//  Constructor
	// ---------------------------------------------------

	public BarycentricTriangle( Vector2D a, Vector2D b, Vector2D c )
	{
		this.SetVertices (a, b, c);
	}

	// ---------------------------------------------------
	//  public
	// ---------------------------------------------------

	public Vector2D VertexA {
		get { return vertexA; }
	}

	public Vector2D VertexB {
		get { return vertexB; }
	}

	public Vector2D VertexC {
		get { return vertexC; }
	}

	public void SetVertices( Vector2D a, Vector2D b, Vector2D c )
	{
		this.vertexA = a;
		this.vertexB = b;
		this.vertexC = c;

		this.edgeCB = b - c;
		this.edgeCA = a - c;

		this.dotCBCB 	= edgeCB.x * edgeCB.x	+ edgeCB.z * edgeCB.z;
		this.dotCACA 	= edgeCA.x * edgeCA.x + edgeCA.z * edgeCA.z;
		this.dotCBCA 	= edgeCB.x * edgeCA.x + edgeCB.z * edgeCA.z;
		this.invDenominator 		= 1.0f / (dotCBCB * dotCACA - dotCBCA * dotCBCA);
	}

	/// <summary>
	/// Performs the same solve as the Barycentric struct's Vector2D constructor, reusing the cached
	/// dots. U weights vertex A, V weights vertex B and W weights vertex C.
	/// </summary>
	public void ComputeCoordinates( Vector2D point )
	{
		Vector2D c2 = point - vertexC;
		
		float d20 = edgeCB.x * c2.x + edgeCB.z * c2.z;
		float d21 = edgeCA.x * c2.x + edgeCA.z * c2.z;
		
		this.U = (dotCBCB * d21 - dotCBCA * d20) * invDenominator;
		this.V = (dotCACA * d20 - dotCBCA * d21) * invDenominator;
		this.W = 1.0f - U - V;
	}
	
	public bool IsInside
	{	
		get {
			return (U >= 0) && (U <= 1) && (V >= 0) && (V <= 1) && (W >= 0);
		}
	}
	
	public Vector2D Interpolate( Vector2D valueA, Vector2D valueB, Vector2D valueC )
	{
		return (valueA * this.U) + (valueB * this.V) + (valueC * this.W);
	}
}
