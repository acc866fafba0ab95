/*
 * Holds three weights U, V and W for vertices a, b and c that sum to one, and blends per-vertex
 * values with them. The constructors that take a triangle and a point all solve the same system
 * and differ only in which components enter the dot products. Interpolate applies the stored
 * weights, and IsInside tells whether the point lay within the triangle.
 */
using UnityEngine;
using Pelnevia.Framework;

/// <summary>
/// Barycentric coordinates are a way of specifying any point within a triangle using three coordinates,
/// which are respectively the distances to the sides opposite the triangle's three corners, each divided by the altitude of
/// the respective corner over that side.
/// </summary>
public struct Barycentric {
	
	public float U; // the weight of vertex 1's contribution to the interpolated value.
    public float V; // the weight of vertex 2's contribution to the interpolated value.
    public float W; // the weight of vertex 3's contribution to the interpolated value.
    
    public Barycentric( float u, float v, float w ) {
		this.U = u;
		this.V = v;
		this.W = w;
    }
    
    /// <summary>
    /// Solves point - c = U*(a - c) + V*(b - c) by Cramer's rule on dot products, then sets W so
    /// the weights sum to one. Example: a=(1,0), b=(0,1), c=(0,0), point=(0.25,0.5) gives d00=1,
    /// d01=0, d11=1, d20=0.5, d21=0.25 and denom=1, so U=0.25, V=0.5, W=0.25.
    /// </summary>
    public Barycentric( Vector2 a, Vector2 b, Vector2 c, Vector2 point ) {
		Vector2 c0 = b - c;
		Vector2 c1 = a - c;
		Vector2 c3 = point - c;
    	
		float d00 = c0.x * c0.x + c0.y * c0.y;
		float d01 = c1.x * c0.x + c1.y * c0.y;
		float d11 = c1.x * c1.x + c1.y * c1.y;
		float d20 = c3.x * c0.x + c3.y * c0.y;
		float d21 = c3.x * c1.x + c3.y * c1.y;

		// This is zero when the vertices are collinear or coincide, and the float divisions below
		// then yield infinities or NaN rather than throwing.
		var denom = d00 * d11 - d01 * d01;

		this.U = (d00 * d21 - d01 * d20) / denom;
		this.V = (d11 * d20 - d01 * d21) / denom;
		this.W = 1.0f - U - V;
    }
    
    /// <summary>
    /// Only x and z enter the dot products, so the triangle is taken in the horizontal plane and
    /// any other component is ignored.
    /// </summary>
    public Barycentric( Vector2D a, Vector2D b, Vector2D c, Vector2D point ) {
		Vector2D c0 = b - c;
		Vector2D c1 = a - c;
		Vector2D c3 = point - c;
    	
		float d00 = c0.x * c0.x + c0.z * c0.z;
		float d01 = c1.x * c0.x + c1.z * c0.z;
		float d11 = c1.x * c1.x + c1.z * c1.z;
		float d20 = c3.x * c0.x + c3.z * c0.z;
		float d21 = c3.x * c1.x + c3.z * c1.z;

		var denom = d00 * d11 - d01 * d01;

		this.U = (d00 * d21 - d01 * d20) / denom;
		this.V = (d11 * d20 - d01 * d21) / denom;
		this.W = 1.0f - U - V;
    }
    
    /// <summary>
    /// For a point off the triangle's plane, the weights describe its perpendicular projection onto
    /// that plane.
    /// </summary>
    public Barycentric( Vector3 a, Vector3 b, Vector3 c, Vector3 point ) {
		Vector3 c0 = b - c;
		Vector3 c1 = a - c;
		Vector3 c3 = point - c;
    	
		float d00 = c0.x * c0.x + c0.y * c0.y + c0.z * c0.z;
		float d01 = c1.x * c0.x + c1.y * c0.y + c1.z * c0.z;
		float d11 = c1.x * c1.x + c1.y * c1.y + c1.z * c1.z;
		float d20 = c3.x * c0.x + c3.y * c0.y + c3.z * c0.z;
		float d21 = c3.x * c1.x + c3.y * c1.y + c3.z * c1.z;

		var denom = d00 * d11 - d01 * d01;

		this.U = (d00 * d21 - d01 * d20) / denom;
		this.V = (d11 * d20 - d01 * d21) / denom;
		this.W = 1.0f - U - V;
    }
    
    public Barycentric( Vector4 a, Vector4 b, Vector4 c, Vector4 point ) {
		Vector4 c0 = b - c;
		Vector4 c1 = a - c;
		Vector4 c3 = point - c;
    	
		float d00 = c0.x * c0.x + c0.y * c0.y + c0.z * c0.z + c0.w * c0.w;
		float d01 = c1.x * c0.x + c1.y * c0.y + c1.z * c0.z + c1.w * c0.w;
		float d11 = c1.x * c1.x + c1.y * c1.y + c1.z * c1.z + c1.w * c1.w;
		float d20 = c3.x * c0.x + c3.y * c0.y + c3.z * c0.z + c3.w * c0.w;
		float d21 = c3.x * c1.x + c3.y * c1.y + c3.z * c1.z + c3.w * c1.w;

		var denom = d00 * d11 - d01 * d01;

		this.U = (d00 * d21 - d01 * d20) / denom;
		this.V = (d11 * d20 - d01 * d21) / denom;
		this.W = 1.0f - U - V;
    }
    
    /// <summary>
    /// Colours are treated as points in RGB space, and alpha takes no part in the weights.
    /// </summary>
    public Barycentric( Color a, Color b, Color c, Color point ) {
		Color c0 = b - c;
		Color c1 = a - c;
		Color c3 = point - c;
    	
		float d00 = c0.r * c0.r + c0.g * c0.g + c0.b * c0.b;
		float d01 = c1.r * c0.r + c1.g * c0.g + c1.b * c0.b;
		float d11 = c1.r * c1.r + c1.g * c1.g + c1.b * c1.b;
		float d20 = c3.r * c0.r + c3.g * c0.g + c3.b * c0.b;
		float d21 = c3.r * c1.r + c3.g * c1.g + c3.b * c1.b;

		var denom = d00 * d11 - d01 * d01;

		this.U = (d00 * d21 - d01 * d20) / denom;
		this.V = (d11 * d20 - d01 * d21) / denom;
		this.W = 1.0f - U - V;
    }
    
    /// <summary>
    /// Edges and vertices count as inside. W needs no upper check because U and V being
    /// non-negative already keeps it at or below one.
    /// </summary>
    public bool IsInside {
    	get {
			return this.U >= 0.0f && this.U <= 1.0f && 
				   this.V >= 0.0f && this.V <= 1.0f && 
				   this.W >= 0.0f;
    	}
	}
    
    /// <summary>
    /// Returns U*valueA + V*valueB + W*valueC, which extrapolates beyond the three values when the
    /// point lay outside.
    /// </summary>
    public Vector2 Interpolate( Vector2 valueA, Vector2 valueB, Vector2 valueC ) {
		return (valueA * this.U) + (valueB * this.V) + (valueC * this.W);
	}
    
    public Vector3 Interpolate( Vector3 valueA, Vector3 valueB, Vector3 valueC ) {
		return (valueA * this.U) + (valueB * this.V) + (valueC * this.W);
	}
    
    public Vector4 Interpolate( Vector4 valueA, Vector4 valueB, Vector4 valueC ) {
		return (valueA * this.U) + (valueB * this.V) + (valueC * this.W);
	}
    
    public Color Interpolate( Color valueA, Color valueB, Color valueC ) {
		return (valueA * this.U) + (valueB * this.V) + (valueC * this.W);
	}
}
