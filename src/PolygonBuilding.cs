/*
 * Builds flat 2D ground shapes from lists of marker transforms. CreateRoundCorners cuts each
 * corner of m_GroundVertexes into three child points and outlines them through a
 * LineRendererContours child. CreateMesh and OptimizedMeshCreation triangulate a point list with
 * Poly2Tri into a z = 0 mesh on this object's MeshFilter. CreateMesh also derives UVs from the xy
 * bounding box; OptimizedMeshCreation reuses cached lists while the triangle count stays the same.
 * CubicUVMapping and PlanarUVMapping rebuild the current mesh with new UVs.
 */
using UnityEngine;
using System.Collections.Generic;
using Poly2Tri;

[ExecuteInEditMode]
public class PolygonBuilding : MonoBehaviour {
	
	public List <Transform> m_GroundVertexes = new List<Transform> ();
	public List <Transform> m_RoundedGroundVertexes = new List<Transform> ();
	public bool m_ShowOutline = true;
	public MeshFilter m_MeshFilter;
	public MeshRenderer m_MeshRenderer;
	/// <summary>
	/// Reused by OptimizedMeshCreation and reallocated whenever its length differs from the point
	/// count.
	/// </summary>
	private PolygonPoint [] m_ChachedPoints;
	/// <summary>
	/// Starts true, so the first ToggleIcons call removes the icons.
	/// </summary>
	private bool m_EnabledIcons = true;

	/// <summary>
	/// Distance from each corner at which CreateRoundCorners places the two cut points.
	/// ClampMagnitude caps the step at this value, so an edge shorter than it puts the cut point on
	/// the neighbouring vertex.
	/// </summary>
	public float m_Offset = 0.1f;

	/// <summary>
	/// Per-triangle vertex and index buffers kept between OptimizedMeshCreation calls. Each
	/// triangle gets its own three entries, so the index at position k is k.
	/// </summary>
	private List <Vector3> m_CachedVertices = new List <Vector3> ();
	private List <int> m_CachedIndices = new List <int> ();

	/// <summary>
	/// Assigns m_MeshFilter and m_MeshRenderer only for a component it adds; when the components
	/// already exist, the inspector fields are used as set.
	/// </summary>
	private void CheckComponents () {
		if (GetComponent <MeshRenderer> () == null) {
			gameObject.AddComponent <MeshRenderer> ();
			m_MeshRenderer = GetComponent <MeshRenderer> ();
		}
		if (GetComponent <MeshFilter> () == null) {
			gameObject.AddComponent <MeshFilter> ();
			m_MeshFilter = GetComponent <MeshFilter> ();
		}
	}

	public void AddPolyPoint () {
		AddPoint (ref m_GroundVertexes, IconManager.LabelIcon.Gray);
	}

	private void AddPoint (ref List <Transform> list, IconManager.LabelIcon icon) {
	}

	/// <summary>
	/// Each call adds a new child GameObject holding the outline, placed 0.1 along local z. The
	/// contour positions are relative to that child's position.
	/// </summary>
	public void CreateContour (List <Transform> points) {
		GameObject contourHolder = new GameObject ();
		contourHolder.transform.SetParent (transform);
		contourHolder.transform.localPosition = new Vector3 (0, 0, 0.1f);
		
		LineRendererContours linecontours = contourHolder.AddComponent <LineRendererContours> ();
		linecontours.SetVertices (points);
		linecontours.CreateContours ();
	}

	/// <summary>
	/// For each corner, places a cut point toward the previous vertex, a cut point toward the next
	/// vertex, and a middle point. Example with m_Offset 0.1, corner (0,0), previous (0,1), next
	/// (1,0): the first cut is (0,0.1) and the second is (0.1,0). Their midpoint is (0.05,0.05),
	/// and the middle point, 60% of the way from the corner to it, is (0.03,0.03). The three points
	/// are named "0", "1", "2" and so on, in creation order.
	/// </summary>
	public void CreateRoundCorners () {

		int indexName = 0;

		Transform firstFilletHolder = null; 

		for (int i=0; i<m_GroundVertexes.Count; i++) {
			// C# % keeps the sign, so i = 0 gives -1, which the next check turns into the last
			// index.
			int beforeIndex = (i - 1) % m_GroundVertexes.Count;
			int nextIndex = (i + 1) % m_GroundVertexes.Count;
			if (beforeIndex < 0)
				beforeIndex = m_GroundVertexes.Count + beforeIndex;

			GameObject firstFillet = new GameObject ();
			firstFillet.transform.position = m_GroundVertexes [i].position - Vector3.ClampMagnitude (m_GroundVertexes [i].position - m_GroundVertexes [beforeIndex].position, m_Offset);
			firstFillet.transform.SetParent (transform);
			firstFillet.name = indexName.ToString ();
			indexName ++;

			GameObject secondFillet = new GameObject ();
			secondFillet.transform.position = m_GroundVertexes [i].position - Vector3.ClampMagnitude (m_GroundVertexes [i].position - m_GroundVertexes [nextIndex].position, m_Offset);
			secondFillet.transform.SetParent (transform);
			secondFillet.name = indexName.ToString ();
			indexName ++;

			GameObject fillet = new GameObject ();
			Vector3 middlePos = (firstFillet.transform.position + secondFillet.transform.position) / 2;
			fillet.transform.position = Vector3.Lerp (m_GroundVertexes [i].position, middlePos, 0.6f);
			fillet.transform.SetParent (transform);
			fillet.name = indexName.ToString ();
			indexName ++;

			// Corner 0's first cut point is held back and appended last. The list then runs
			// unbroken around the shape: fillet0, second0, first1, fillet1, second1, and so on,
			// ending with first0.
			if (i != 0) {
				m_RoundedGroundVertexes.Add (firstFillet.transform);
			} else {
				firstFilletHolder = firstFillet.transform;
			}
			m_RoundedGroundVertexes.Add (fillet.transform);
			m_RoundedGroundVertexes.Add (secondFillet.transform);
		}

		m_RoundedGroundVertexes.Add (firstFilletHolder);
		
		CreateContour (m_RoundedGroundVertexes);
	}



	public void OptimizedMeshCreation (List <Transform> GroundPoints, bool useGlobalPosition = false) {
		if (m_ChachedPoints == null) {
			m_ChachedPoints = new PolygonPoint [GroundPoints.Count];
		}
		if (m_ChachedPoints.Length == 0) {
			m_ChachedPoints = new PolygonPoint [GroundPoints.Count];
		}
		if (m_ChachedPoints.Length != GroundPoints.Count) {
			m_ChachedPoints = new PolygonPoint [GroundPoints.Count];
		}
		for (int i = 0; i < m_ChachedPoints.Length; i ++) {
			if (useGlobalPosition) {
				m_ChachedPoints[i] = new PolygonPoint (GroundPoints[i].position.x, GroundPoints[i].position.y);
			} else {
				m_ChachedPoints[i] = new PolygonPoint (GroundPoints[i].localPosition.x, GroundPoints[i].localPosition.y);
			}
			
		}

		// Triangulate fills ground.Triangles in place.
		Polygon ground = new Polygon (m_ChachedPoints);
		P2T.Triangulate (ground);

		//Create and fill mesh data
		int cachedInterator = 0;
		int quickVerticesIterator = 0;
		// The caches are cleared and refilled only when the triangle count changed; otherwise
		// their entries are overwritten in place. Example: a simple pentagon gives 3 triangles and
		// 9 entries, and a cache already holding 9 is overwritten without reallocating.
		bool retarget = (ground.Triangles.Count * 3 != m_CachedVertices.Count);

		if (retarget) {
			m_CachedVertices.Clear ();
			m_CachedIndices.Clear ();
		}

		foreach (var DetailedTriangle in ground.Triangles) {
			var p0 = DetailedTriangle.Points[0];
			// Taking the points in PointCWFrom order sets the winding, which decides which side of
			// the flat mesh faces the camera.
			var p1 = DetailedTriangle.PointCWFrom(p0);
			var p2 = DetailedTriangle.PointCWFrom(p1);

			if (retarget) {
				m_CachedVertices.Add (new Vector3 (p0.Xf, p0.Yf, 0));
				m_CachedVertices.Add (new Vector3 (p1.Xf, p1.Yf, 0));
				m_CachedVertices.Add (new Vector3 (p2.Xf, p2.Yf, 0));

				m_CachedIndices.Add (cachedInterator ++);
				m_CachedIndices.Add (cachedInterator ++);
				m_CachedIndices.Add (cachedInterator ++);

			} else {
				m_CachedVertices [quickVerticesIterator] = new Vector3 (p0.Xf, p0.Yf, 0);
				m_CachedIndices [quickVerticesIterator] = cachedInterator ++;
				quickVerticesIterator ++;

				m_CachedVertices [quickVerticesIterator] = new Vector3 (p1.Xf, p1.Yf, 0);
				m_CachedIndices [quickVerticesIterator] = cachedInterator ++;
				quickVerticesIterator ++;

				m_CachedVertices [quickVerticesIterator] = new Vector3 (p2.Xf, p2.Yf, 0);
				m_CachedIndices [quickVerticesIterator] = cachedInterator ++;
				quickVerticesIterator ++;
			}
		}

		// Fill Mesh Data
		Mesh mesh = new Mesh ();
		mesh.vertices = m_CachedVertices.ToArray ();
		mesh.triangles = m_CachedIndices.ToArray ();

		CheckComponents ();

		// The old mesh is destroyed only in play mode, since Destroy cannot be used in edit mode.
		// There, the previous mesh is simply replaced.
		if (Application.isPlaying) {
			if (m_MeshFilter.sharedMesh != null) {
				Destroy (m_MeshFilter.sharedMesh);
			}
		}

		m_MeshFilter.sharedMesh = mesh;

	}

	/// <summary>
	/// Allocates fresh lists on every call. Vertices are not shared between triangles, so the mesh
	/// has three vertices per triangle.
	/// </summary>
	public void CreateMesh (List <Transform> GroundPoints, bool useGlobalPosition = false) {
		PolygonPoint [] newPoints = new PolygonPoint [GroundPoints.Count];
		for (int i = 0; i < newPoints.Length; i ++) {
			if (useGlobalPosition) {
				newPoints[i] = new PolygonPoint (GroundPoints[i].position.x, GroundPoints[i].position.y);
			} else {
				newPoints[i] = new PolygonPoint (GroundPoints[i].localPosition.x, GroundPoints[i].localPosition.y);
			}
			
		}

		Polygon ground = new Polygon (newPoints);
		P2T.Triangulate (ground);

		List <Vector3> vertices = new List <Vector3> ();
		List <Vector2> uv = new List <Vector2> ();
		List <int> indices = new List <int> ();

		int iterator = 0;
		//Create and fill mesh data
		foreach (var DetailedTriangle in ground.Triangles) {
			var p0 = DetailedTriangle.Points[0];
			var p1 = DetailedTriangle.PointCWFrom(p0);
			var p2 = DetailedTriangle.PointCWFrom(p1);

			vertices.Add (new Vector3 (p0.Xf, p0.Yf, 0));
			vertices.Add (new Vector3 (p1.Xf, p1.Yf, 0));
			vertices.Add (new Vector3 (p2.Xf, p2.Yf, 0));

			indices.Add (iterator ++);
			indices.Add (iterator ++);
			indices.Add (iterator ++);
		}

		// The first vertex seeds the bounding box, so the triangulation must produce at least one
		// triangle.
		Vector2 minUV = new Vector2 (vertices[0].x, vertices[0].y);
		Vector2 maxUV = new Vector2 (vertices[0].x, vertices[0].y);

		foreach (var v in vertices) {
			if (v.x < minUV.x) {
				minUV.x = v.x;
			}
			if (v.y < minUV.y) {
				minUV.y = v.y;
			}
			if (v.x > maxUV.x) {
				maxUV.x = v.x;
			}
			if (v.y > maxUV.y) {
				maxUV.y = v.y;
			}
		}

		foreach (var v in vertices) {
			// Normalizes each vertex into the xy bounding box. Example: with a box from (-2,0) to
			// (2,4), vertex (0,1) maps to ((0+2)/4, (1-0)/4) = (0.5, 0.25).
			Vector2 coord = new Vector2 ((v.x - minUV.x) / (maxUV.x - minUV.x), (v.y - minUV.y) / (maxUV.y - minUV.y));
			uv.Add (coord);
		}

		// Fill Mesh Data
		Mesh mesh = new Mesh ();
		mesh.vertices = vertices.ToArray ();
		mesh.uv = uv.ToArray ();
		mesh.triangles = indices.ToArray ();

		// All vertices lie at z = 0, so every normal comes out the same.
		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		CheckComponents ();

		if (Application.isPlaying) {
			if (m_MeshFilter.sharedMesh != null) {
				Destroy (m_MeshFilter.sharedMesh);
			}
		}

		m_MeshFilter.sharedMesh = mesh;

	}

	/// <summary>
	/// Accepts only six-vertex meshes, such as a four-point outline that CreateMesh turned into two
	/// triangles. Each existing UV is rounded to 0 or 1 (0.7 becomes 1, 0.3 becomes 0), so the
	/// quad's corners map to the texture's corners.
	/// </summary>
	public void CubicUVMapping () {
		// Reads the MeshFilter directly; CheckComponents runs only after the new mesh is built.
		Mesh mesh = GetComponent <MeshFilter> ().sharedMesh;
		if (mesh.vertexCount != 6) {
			Debug.Log ("Mesh must have 4 vertices! " + mesh.vertexCount);
			return ;
		}

		Vector2 [] uv = mesh.uv;

		for (int i=0; i<uv.Length; i++) {
			Debug.Log ("Convert " + uv [i].x + ":" + uv [i].y + " to " + new Vector2 (Mathf.Round (uv [i].x), Mathf.Round (uv [i].y)));
			uv [i] = new Vector2 (Mathf.Round (uv [i].x), Mathf.Round (uv [i].y));
		}




		// Fill Mesh Data
		Mesh newMesh = new Mesh ();
		// The new mesh keeps the old vertices and triangles; only the UVs change, and normals and
		// bounds are recomputed.
		newMesh.vertices = mesh.vertices;
		newMesh.uv = uv;
		newMesh.triangles = mesh.triangles;

		newMesh.RecalculateNormals ();
		newMesh.RecalculateBounds ();
		CheckComponents ();

		m_MeshFilter.sharedMesh = newMesh;
	}

	/// <summary>
	/// Computes a UV for every vertex from the x/y bounding box of the vertices, also for a mesh
	/// built without UVs.
	/// </summary>
	public void PlanarUVMapping () {
		Mesh mesh = GetComponent <MeshFilter> ().sharedMesh;
		Vector2 [] uv = new Vector2 [mesh.vertexCount];
		Vector3 [] vertices = mesh.vertices;

		Vector3 minUV = vertices[0];
		Vector3 maxUV = vertices[0];

		for (int i=0; i<vertices.Length; i++) {
			if (vertices[i].x < minUV.x) {
				minUV.x = vertices [i].x;
			}
			if (vertices[i].y < minUV.y) {
				minUV.y = vertices [i].y;
			}
			if (vertices[i].x > maxUV.x) {
				maxUV.x = vertices [i].x;
			}
			if (vertices[i].y > maxUV.y) {
				maxUV.y = vertices [i].y;
			}
		}

		for (int i=0; i<uv.Length; i++) {
			// The square root of a square is the absolute value, so each coordinate is |v - min| /
			// |max - min|. This is the same 0 to 1 mapping that CreateMesh uses.
			uv [i].x = Mathf.Sqrt (Mathf.Pow (((vertices [i].x - minUV.x)), 2)) / Mathf.Sqrt (Mathf.Pow (((maxUV.x - minUV.x)), 2));
			uv [i].y = Mathf.Sqrt (Mathf.Pow (((vertices [i].y - minUV.y)), 2)) / Mathf.Sqrt (Mathf.Pow (((maxUV.y - minUV.y)), 2));
			Debug.Log (uv [i]);
		}

		// Fill Mesh Data
		Mesh newMesh = new Mesh ();
		newMesh.vertices = mesh.vertices;
		newMesh.uv = uv;
		newMesh.triangles = mesh.triangles;

		newMesh.RecalculateNormals ();
		newMesh.RecalculateBounds ();
		CheckComponents ();

		m_MeshFilter.sharedMesh = newMesh;
	}

	/// <summary>
	/// Unity also calls a MonoBehaviour's Reset when the component is added or reset in the
	/// inspector, so m_GroundVertexes is cleared at those times too.
	/// </summary>
	public void Reset () {
		List <Transform> copyVertexes = new List <Transform> (m_GroundVertexes);
		m_GroundVertexes.Clear ();

		for (int i=0; i<copyVertexes.Count; i++) {
		}
	}

	/// <summary>
	/// Adds or removes an editor icon on each ground point's GameObject, according to the flag
	/// after it is flipped.
	/// </summary>
	public void ToggleIcons () {
		m_EnabledIcons = !m_EnabledIcons;
		for (int i=0; i<m_GroundVertexes.Count; i++) {
			if (m_EnabledIcons) {
				IconManager.SetIcon (m_GroundVertexes [i].gameObject, IconManager.LabelIcon.Gray);
			} else {
				IconManager.RemoveIcon (m_GroundVertexes [i].gameObject);
			}
		}
	}
}
