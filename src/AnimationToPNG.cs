/*
 * Saves rendered frames as PNG files with transparency, and builds a four-point quad mesh in the
 * editor. AnimationToPNG fixes the frame step with Time.captureFramerate and renders the scene
 * through two orthographic cameras, one on a black background and one on white. It recovers each
 * pixel's alpha from the difference between the two renders. Start must run after both camera
 * objects exist; Update then starts a capture each frame until framesToCapture files are written,
 * and LateUpdate frees the textures once done. CreateCube places four child points on first start,
 * and CreateMesh turns their positions into a two-triangle mesh for the MeshFilter.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class AnimationToPNG : MonoBehaviour {
    public string animationName = string.Empty;

    public string folder = "PNG_Animations";
    /// <summary>
    /// Fed to Time.captureFramerate in Start, so game time moves 1/frameRate seconds per rendered
    /// frame whatever the real frame time takes; 25 gives steps of 0.04 s.
    /// </summary>
    public int frameRate = 25;
    /// <summary>
    /// Number of PNG files to write before capture stops, compared against videoframe.
    /// </summary>
    public int framesToCapture = 25;
    /// <summary>
    /// Screen pixels per world unit; a larger value gives a smaller orthographic size, so less of
    /// the world is shown.
    /// </summary>
    public float pixelsToWorldUnit = 74.48276f;

    /// <summary>
    /// Output directory actually used: folder itself, or folder plus the first free number when
    /// folder already exists.
    /// </summary>
    string realFolder = string.Empty;
    Camera whiteCam;
    Camera blackCam;
    bool useRenderTexture;
    /// <summary>
    /// Count of PNG files written so far; Reset sets it back to 0.
    /// </summary>
    public int videoframe;
    /// <summary>
    /// Time.timeScale as it was in Start, put back after each frame is written.
    /// </summary>
    float originaltimescaleTime;
    /// <summary>
    /// Set by Capture once framesToCapture frames are written; it stops Update from starting
    /// captures and makes LateUpdate free the textures.
    /// </summary>
    public bool done;
    /// <summary>
    /// Set only at the end of Start, so Update never captures before the cameras are configured.
    /// </summary>
    public bool readyToCapture;
    float cameraSize;
    /// <summary>
    /// Latest read-backs of the black and white renders and the composed result; each is destroyed
    /// and replaced on every captured frame.
    /// </summary>
    Texture2D texb;
    Texture2D texw;
    Texture2D outputtex;

    /// <summary>
    /// Kept between frames and reused; Capture recreates them whenever they are missing or
    /// destroyed.
    /// </summary>
    RenderTexture blackCamRenderTexture;
    RenderTexture whiteCamRenderTexture;

    /// <summary>
    /// Camera holders that Start reads; assign them in the Inspector, or make them with initCameras
    /// before play.
    /// </summary>
    public GameObject m_BlackCam;
    public GameObject m_WhiteCam;

    /// <summary>
    /// Lets a finished capture run again from the context menu: clearing done and videoframe makes
    /// Update start captures again. Unity also calls a method named Reset when the component is
    /// reset in the editor.
    /// </summary>
    [ContextMenu("Reset")]
    public void Reset () {
        done = false;
        videoframe = 0;
        enabled = true;
    }
    [ContextMenu("init cameras")]
    public void initCameras () {
        // Half the screen height in world units; e.g. 1080 / (2 × 74.48) ≈ 7.25.
        cameraSize = Screen.width / ((1f * Screen.width / Screen.height) * 2 * pixelsToWorldUnit);
        // Both cameras sit at z = -1, in front of sprites at z = 0, looking along +z by default;
        // Start makes them orthographic.
        m_BlackCam = new GameObject("Black Camera");
        m_BlackCam.transform.localPosition = new Vector3(0, 0, -1);
        blackCam = m_BlackCam.AddComponent<Camera>();
        m_WhiteCam = new GameObject("White Camera");
        m_WhiteCam.transform.localPosition = new Vector3(0, 0, -1);
        whiteCam = m_WhiteCam.AddComponent<Camera>();

    }
    /// <summary>
    /// Needs m_WhiteCam and m_BlackCam to hold Camera components. It fixes the capture frame rate,
    /// picks a new output folder, configures both cameras, and only then sets readyToCapture.
    /// </summary>
    public void Start () {
        useRenderTexture = true;
        Time.captureFramerate = frameRate;

        realFolder = folder;

        // Picks the first free name: with PNG_Animations and PNG_Animations1 present, files go to
        // PNG_Animations2, so earlier runs are not overwritten.
        int counter = 1;
        while(System.IO.Directory.Exists(realFolder)) {
            realFolder = folder + counter;
            counter++;
        }

        System.IO.Directory.CreateDirectory(realFolder);
        originaltimescaleTime = Time.timeScale;
        // Same value as in initCameras, recomputed because initCameras may not have run.
        cameraSize = Screen.width / ((1f * Screen.width / Screen.height) * 2 * pixelsToWorldUnit);

        whiteCam = m_WhiteCam.GetComponent<Camera>();
        whiteCam.backgroundColor = Color.white;
        whiteCam.orthographic = true;
        whiteCam.orthographicSize = cameraSize;

        blackCam = m_BlackCam.GetComponent<Camera>();
        blackCam.backgroundColor = Color.black;
        blackCam.orthographic = true;
        blackCam.orthographicSize = cameraSize;

        // The tag makes the black camera Camera.main, the camera that scripts such as CameraAlign
        // look up.
        blackCam.tag = "MainCamera";

        if(!useRenderTexture) {
            blackCam.rect = new Rect(0f, 0f, 0.5f, 1);
            whiteCam.rect = new Rect(0.5f, 0f, 0.5f, 1);
        }
        readyToCapture = true;
    }
    /// <summary>
    /// Starts one Capture per frame; each waits for the end of that same frame, so frames are taken
    /// one per rendered frame.
    /// </summary>
    void Update () {
        if(!done && readyToCapture) {
            StartCoroutine(Capture());
        }
    }

    // Clean up after ourselves
    void LateUpdate () {
        if(done) {
            DestroyImmediate(texb);
            DestroyImmediate(texw);
            DestroyImmediate(outputtex);
            if(useRenderTexture) {
                // Each camera's target is detached and RenderTexture.active cleared before the
                // render texture is destroyed, so nothing still points at it.
                whiteCam.targetTexture = null;
                RenderTexture.active = null;
                DestroyImmediate(whiteCamRenderTexture);
                blackCam.targetTexture = null;
                RenderTexture.active = null;
                DestroyImmediate(blackCamRenderTexture);
            }
        }
    }

    /// <summary>
    /// Writes one frame, or marks the capture done once framesToCapture files exist. Time.timeScale
    /// stays 0 from the Update that starts it until the PNG is written.
    /// </summary>
    IEnumerator Capture () {
        if(videoframe < framesToCapture) {
            // Numbered by Time.frameCount, not videoframe: frame 37 with animationName "walk" and
            // folder PNG_Animations1 gives PNG_Animations1/walk0037.png.
            string filename = string.Format("{0}/" + animationName + "{1:D04}.png", realFolder, Time.frameCount);

            Time.timeScale = 0f;
            // Waits until the frame's rendering is finished before reading any pixels.
            yield return new WaitForEndOfFrame();

            // The last frame's textures are freed before this frame's replace them.
            DestroyImmediate(texb);
            DestroyImmediate(texw);
            DestroyImmediate(outputtex);

            if(useRenderTexture) {
                // Made once and drawn into every frame; LateUpdate frees them when capture is done.
                if(!blackCamRenderTexture)
                    blackCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
                if(!whiteCamRenderTexture)
                    whiteCamRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);

                // Each camera renders once into its own texture; making that texture
                // RenderTexture.active is what lets ReadPixels in GetTex2D copy from it rather
                // than from the screen.
                blackCam.targetTexture = blackCamRenderTexture;
                blackCam.Render();
                RenderTexture.active = blackCamRenderTexture;
                texb = GetTex2D(true);

                whiteCam.targetTexture = whiteCamRenderTexture;
                whiteCam.Render();
                RenderTexture.active = whiteCamRenderTexture;
                texw = GetTex2D(true);

            } else {
                texb = GetTex2D(true);
                texw = GetTex2D(false);
            }

            if(texw && texb) {
                int w = Screen.width;
                int h = Screen.height;
                if(!useRenderTexture)
                    w = w / 2;

                outputtex = new Texture2D(w, h, TextureFormat.ARGB32, false); // slows high res renders a lot

                for(int y = 0; y < outputtex.height; ++y) {
                    for(int x = 0; x < outputtex.width; ++x) {
                        float alpha;
                        if(useRenderTexture) {
                            // Alpha comes from the red channel only: an opaque pixel looks the
                            // same on both backgrounds (difference 0, alpha 1), while a clear one
                            // is 1 on white and 0 on black (alpha 0).
                            alpha = texw.GetPixel(x, y).r - texb.GetPixel(x, y).r;
                        } else { // show the two cameras side by side
                            alpha = texb.GetPixel(x + w, y).r - texb.GetPixel(x, y).r;
                        }

                        alpha = 1f - alpha;

                        Color color;
                        // Fully transparent pixels are written as clear, which also keeps the
                        // division below from dividing by zero.
                        if(alpha == 0) {
                            color = Color.clear;
                        } else {
                            // Undoes the blend with black: a red at 50% opacity renders as 0.5 on
                            // black and 1.0 on white, so alpha = 1 − 0.5 = 0.5 and color = 0.5 /
                            // 0.5 = 1.0.
                            color = texb.GetPixel(x, y) / alpha;
                        }

                        color.a = alpha;
                        outputtex.SetPixel(x, y, color);
                    }
                }

                byte[] bytes = outputtex.EncodeToPNG();
                System.IO.File.WriteAllBytes(filename, bytes);
                Time.timeScale = originaltimescaleTime;
                // Counts only frames actually written; the next Capture compares it with
                // framesToCapture.
                videoframe++;

            }
        } else {
            Debug.Log("Complete! " + videoframe + " videoframes rendered (0 indexed)");
            done = true;
        }
    }

    /// <summary>
    /// Copies pixels from RenderTexture.active, or from the screen when none is active, into a new
    /// texture that the caller must destroy; with renderAll false, only the left half of the width
    /// is taken.
    /// </summary>
    private Texture2D GetTex2D (bool renderAll) {
        int w = Screen.width;
        int h = Screen.height;
        if(!renderAll)
            w = w / 2;
        Texture2D tex = new Texture2D(w, h, TextureFormat.ARGB32, false); // slows high res renders a lot

        tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);
        tex.Apply();

        return tex;
    }
}

[ExecuteInEditMode]
public class CreateCube : MonoBehaviour {
    public MeshFilter m_MeshFilter;
    public MeshRenderer m_MeshRenderer;

    /// <summary>
    /// Corner transforms in vertex order 0 to 3; CreateMesh reads their world positions and expects
    /// exactly four.
    /// </summary>
    public List<Transform> m_GroundVertexes = new List<Transform>();

    /// <summary>
    /// Chooses which diagonal CreateMesh splits the quad along.
    /// </summary>
    public bool m_MiroredTriangle;

    /// <summary>
    /// Ensures a MeshRenderer and a MeshFilter exist before the mesh is assigned; m_MeshRenderer is
    /// only filled in when this method adds the renderer.
    /// </summary>
    void CheckComponents () {
        if(GetComponent<MeshRenderer>() == null) {
            gameObject.AddComponent<MeshRenderer>();
            m_MeshRenderer = GetComponent<MeshRenderer>();
        }
        if(GetComponent<MeshFilter>() == null) {
            gameObject.AddComponent<MeshFilter>();
            m_MeshFilter = GetComponent<MeshFilter>();
        }
        // A filter already on the object is taken when the Inspector names none.
        if(m_MeshFilter == null)
            m_MeshFilter = GetComponent<MeshFilter>();
    }
    /// <summary>
    /// Also runs in edit mode; the four child points are made only by the first run, so a later one
    /// (entering play mode, reloading the scene) keeps the points already saved.
    /// </summary>
    void Start () {
        if(m_GroundVertexes.Count > 0)
            return;
        // Default local corners (0,0), (2,0), (1,1) and (0,1) form a trapezoid that is wider at
        // the bottom.
        AddPoint(ref m_GroundVertexes, new Vector3(0, 0, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(2, 0, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(1, 1, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(0, 1, 0), IconManager.LabelIcon.Gray);
    }

    /// <summary>
    /// Returns A + (B − A)·t: t = 0 gives A, t = 1 gives B, and t = 0.5 gives the midpoint.
    /// </summary>
    Vector3 GetPointOnLineWithFactor (Vector3 A, Vector3 B, Vector3 P, float t) {
        Vector3 AB = B - A;  // Find a vector pointing from A to B

        Vector3 AP_proj = A + AB * t;

        return AP_proj;
    }
    /// <summary>
    /// Names each point by its 1-based place in the list, so the corners are named 1 to 4 while
    /// their vertex indices run 0 to 3.
    /// </summary>
    void AddPoint (ref List<Transform> list, Vector3 pos, IconManager.LabelIcon icon) {
        GameObject point = new GameObject();
        list.Add(point.transform);
        point.name = list.Count.ToString();
        point.transform.parent = gameObject.transform;
        point.transform.localPosition = pos;
        IconManager.SetIcon(point, icon);
    }

    public void CreateMesh () {
        // Vertices are positions relative to this object's origin, measured along world axes.
        Vector3[] newVertices = m_GroundVertexes.Select(x => x.position - transform.position).ToArray();
        Vector2[] newUV = new Vector2[4];
        int[] newTriangles = new int[6];

        // UV and Triangles indexes
        newUV[0] = new Vector2(0, 0);
        newUV[1] = new Vector2(1, 0);
        newUV[2] = new Vector2(1, 1);
        newUV[3] = new Vector2(0, 1);

        // Both choices make two triangles with the same winding for the default corners, but split
        // along different diagonals: 0–2 when mirrored, 1–3 otherwise.
        if(m_MiroredTriangle) {
            newTriangles[0] = 0;
            newTriangles[1] = 2;
            newTriangles[2] = 1;

            newTriangles[3] = 0;
            newTriangles[4] = 3;
            newTriangles[5] = 2;
        } else {
            newTriangles[0] = 3;
            newTriangles[1] = 1;
            newTriangles[2] = 0;

            newTriangles[3] = 3;
            newTriangles[4] = 2;
            newTriangles[5] = 1;
        }

        // create new mesh:
        Mesh msh = new Mesh();
        msh.vertices = newVertices.ToArray();
        msh.uv = newUV.ToArray();
        msh.triangles = newTriangles.ToArray();
        msh.RecalculateNormals();
        msh.RecalculateBounds();

        // Set up game object with mesh;
        CheckComponents();
        MeshHelper.Subdivide(msh, 6);
        // Every call replaces the filter's mesh with a newly built one.
        m_MeshFilter.sharedMesh = msh;
    }
}
