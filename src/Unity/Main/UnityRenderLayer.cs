/*
 * Builds a quad mesh each frame from writable buffers sized for the most quads allowed. The caller
 * fills the public MX arrays, then calls EndDrawing with the quad count. That rounds the count up
 * to a size step, collapses unused quads and copies into smaller AX arrays. DrawFinal uploads them
 * to the mesh, rebuilding the mesh and its triangles only when the step changed.
 */
using UnityEngine;

public class UnityRenderLayer : MonoBehaviour {
	public Material  material;
	public string    layer_name;		
	protected MeshFilter   meshFilter;
	protected MeshRenderer meshRenderer;
	public  Mesh     mesh;
	public 	int      atlas_index;
	public  Vector3[] b_vertices;
	public  Vector2[] b_UVs;
	public  Color[]   b_colors;
	public  int[]     b_triIndices;
	public int numTotalQuads;
	public int quadIndex;

	/// <summary>
	/// With these defaults a layer holds 256 to 256 + 9 * 128 = 1408 quads, in steps of 128.
	/// </summary>
	public int X_QUADS_MIN  = 256;
	public int X_QUADS_STEP = 128;
	public int X_STEPS      = 10;
	public int prevXSteps;
	public bool meshReset;

	private int[] XnumQuads;
	private Vector3[][] Xvertices;
	private Vector2[][] XUVs;
	private Color[][] Xcolors;
	private int[][] XtriIndices;

	public int MXnumQuads;
	public Vector3[] MXvertices;
	public Vector2[] MXUVs;
	public Color[]   MXcolors;

	private int     AXnumQuads;
	private Vector3[] AXvertices;
	private Vector2[] AXUVs;
	private Color[] AXcolors;
	private int[]   AXtriIndices;

	public void InitRenderLayer(int queue) {
		gameObject.AddComponent("MeshFilter");
		gameObject.AddComponent("MeshRenderer");
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
		meshRenderer.renderer.material = material;
		meshRenderer.renderer.material.renderQueue = queue;
		mesh = meshFilter.mesh;

		// The name is the RenderLayers enum member matching the render queue number.
		layer_name = ((Ralvelia.RenderLayers)queue).ToString();

		InitXArrays2();
		InitializeMeshArrays();
	}

	public void SetNewMaterial(Material m) {
		int q_store = meshRenderer.renderer.material.renderQueue;
		meshRenderer.renderer.material = m;
		meshRenderer.renderer.material.renderQueue = q_store;
	}

	public void SetLayerDepth(int depth=0) {
		gameObject.layer = depth;
	}

	public void SetTexture(Texture new_texture) {
		meshRenderer.renderer.material.mainTexture = new_texture;
	}
					//	#=== Initial Mesh Property Setup
	public void InitializeMeshArrays() {
		mesh.vertices = b_vertices;
		mesh.uv       = b_UVs;
		mesh.colors   = b_colors;
		mesh.triangles= b_triIndices;
	}
	
	public void InitXArrays2() {
		MXnumQuads = X_QUADS_MIN + (X_STEPS-1)*X_QUADS_STEP;
		MXvertices = new Vector3[MXnumQuads*4];
		MXUVs      = new Vector2[MXnumQuads*4];
		MXcolors   = new Color[MXnumQuads*4];
		
		ResetAXArrays(0);
		// prevXSteps 0 and meshReset true make the first DrawFinal clear the mesh and upload
		// triangles.
		prevXSteps = 0;
		meshReset = true;
		
		//	Starting out with initial values
		b_vertices = AXvertices;
		b_UVs      = AXUVs;
		b_colors   = AXcolors;
		b_triIndices=AXtriIndices;
	}
	public void EndDrawing(int qI) {
		quadIndex = qI;

		int stepIndex = 0;
		
		if(quadIndex > X_QUADS_MIN) {
			// Rounds up to a whole step: 300 quads gives (44 + 127) / 128 = 1, so 384 quads are
			// sent.
			stepIndex = (quadIndex - X_QUADS_MIN + (X_QUADS_STEP-1)) / X_QUADS_STEP;
			if(stepIndex >= X_STEPS) {
				stepIndex = X_STEPS-1;
			}
		}
		
		numTotalQuads = X_QUADS_MIN + (stepIndex*X_QUADS_STEP);
		// Must run before the copy so unused quads reach the mesh collapsed.
		ZeroOutQuads();
		
		// New AX arrays are made only when the step changes, so buffer sizes stay stable between
		// changes.
		if(prevXSteps != stepIndex) {
			meshReset = true;
			ResetAXArrays(stepIndex);
		} else {
			meshReset = false;
		}
		prevXSteps = stepIndex;
		
		//	Set ActualX arrays to reflect currently used ones and their steps
		//	This will increase up to X_STEPS of X_QUADS_STEP chunks.
		System.Array.Copy(MXvertices, 0, AXvertices, 0, numTotalQuads*4);
		System.Array.Copy(MXUVs, 0, AXUVs, 0, numTotalQuads*4);
		System.Array.Copy(MXcolors, 0, AXcolors, 0, numTotalQuads*4);
		
		b_vertices = AXvertices;
		b_UVs      = AXUVs;
		b_colors   = AXcolors;
		b_triIndices=AXtriIndices;
	}
	public void ResetAXArrays(int quad_steps) {
		quad_steps = UnityEngine.Mathf.Min(quad_steps, X_STEPS-1);
		//	[[ Create new AX arrays of required quads]]
		AXnumQuads = X_QUADS_MIN + (quad_steps*X_QUADS_STEP);
		AXvertices = new Vector3[AXnumQuads*4];
		AXUVs      = new Vector2[AXnumQuads*4];
		AXcolors   = new Color[AXnumQuads*4];
		AXtriIndices=new int[AXnumQuads*6];
				
		//	[[ put triangle indices into new AX arrays]]
		for(int i = 0; i < AXnumQuads; i++) {
			// Each quad's vertices 0,1,3 and 3,1,2 form two triangles sharing the 1 to 3 edge.
			AXtriIndices[i*6]   = i*4;
			AXtriIndices[i*6+1] = i*4+1;
			AXtriIndices[i*6+2] = i*4+3;
			AXtriIndices[i*6+3] = i*4+3;
			AXtriIndices[i*6+4] = i*4+1;
			AXtriIndices[i*6+5] = i*4+2;
		}
	}
	/// <summary>
	/// Setting x and y to zero for quads from quadIndex up to numTotalQuads collapses them so they
	/// draw nothing.
	/// </summary>
	public void ZeroOutQuads() {
		//	Zero out remaining quads
		int idx;
		for(int i = quadIndex; i < numTotalQuads; i++) {
			idx = i*4;
			MXvertices[idx  ].x = 0f;
			MXvertices[idx+1].x = 0f;
			MXvertices[idx+2].x = 0f;
			MXvertices[idx+3].x = 0f;
			MXvertices[idx  ].y = 0f;
			MXvertices[idx+1].y = 0f;
			MXvertices[idx+2].y = 0f;
			MXvertices[idx+3].y = 0f;
		}
	}
	
	public void DrawFinal() {
		//	Final Mesh Property Update
		if(meshReset) {
			// A resize needs Clear, so the new vertex arrays are not checked against the old
			// triangle indices.
			mesh.Clear();
		}
		mesh.vertices = b_vertices;
		mesh.uv       = b_UVs;
		mesh.colors   = b_colors;
		if(meshReset) {
			mesh.triangles= b_triIndices;
		}
	}
}
