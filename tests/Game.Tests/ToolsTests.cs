/*
 * Tests tools that stand apart from the hospital scenes: a component that writes animation frames
 * as PNGs, two mesh builders, and a permission callback that saves a record file. Each test builds
 * its objects inside World.Load, then steps time or calls the component directly. It then checks
 * files, meshes or camera settings.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J32 animation frame capture, J33 mesh tools, J34 the Android permission prompt.</summary>
public class ToolsTests
{
    [Fact]
    public void TwoFramesAreCapturedAsTransparentPngsOfTheScreenSize()
    {
        World.FreshDevice();
        // A 64x36 screen keeps the PNGs small, and its size can be checked in the file header.
        Screen.SetResolution(64, 36, true);
        string folder = Path.Combine(Application.persistentDataPath, "frames");
        // The folder is made in advance, so the capture has to pick another name.
        Directory.CreateDirectory(folder);
        AnimationToPNG capture = null;
        World.Load(() =>
        {
            capture = new GameObject("Capture").AddComponent<AnimationToPNG>();
            capture.initCameras();
            capture.folder = folder;
            capture.framesToCapture = 2;
        });
        List<RenderTexture> targets = new List<RenderTexture>();
        // Thirty frames are stepped. On each frame, the black and white cameras' target textures
        // are collected while they are set.
        for (int frame = 0; frame < 30; frame++)
        {
            World.Run(1f / 60f);
            foreach (GameObject cam in new[] { capture.m_BlackCam, capture.m_WhiteCam })
                if (cam.GetComponent<Camera>().targetTexture != null) targets.Add(cam.GetComponent<Camera>().targetTexture);
        }
        // Resets Time.captureFramerate to 0 (no fixed rate).
        Time.captureFramerate = 0;
        Assert.True(capture.done);
        // Every render texture the cameras drew into is freed once the capture ends.
        Assert.NotEmpty(targets);
        // A released RenderTexture compares equal to null through Unity's == operator.
        Assert.All(targets, t => Assert.True(t == null));
        // The folder in use is taken, so the capture went to the next free name.
        string[] files = Directory.GetFiles(folder + "1", "*.png");
        // The frames went to "frames1", the next name after the taken "frames". Two captured
        // frames give two files.
        Assert.Equal(2, files.Length);
        byte[] png = File.ReadAllBytes(files[0]);
        // These are the four bytes of the PNG signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[0..4]);
        // Bytes 19 and 23 are the low bytes of the big-endian width and height in the IHDR chunk.
        Assert.Equal(64, png[19]);
        // The orthographic size checked next is half of this 36-pixel height, in world units. For
        // example, pixelsToWorldUnit 100 gives 36 / 200 = 0.18.
        Assert.Equal(36, png[23]);
        // Half the screen height in world units, not the integer division's width-based size.
        Assert.Equal(36f / (2f * capture.pixelsToWorldUnit), capture.m_BlackCam.GetComponent<Camera>().orthographicSize, 4);
    }

    [Fact]
    public void ACubeStartedAgainWithItsSavedPointsKeepsItsFourCorners()
    {
        CreateCube cube = null;
        World.Load(() => cube = new GameObject("Cube").AddComponent<CreateCube>());
        World.Run(0.1f);
        // A copy carries the points the first start made, as the scene does when play starts.
        CreateCube copy = Object.Instantiate(cube);
        World.Run(0.1f);
        // The copy's m_GroundVertexes came from the first cube's start. Starting the copy must
        // reuse them rather than add more, leaving four points and four children.
        Assert.Equal(4, copy.m_GroundVertexes.Count);
        Assert.Equal(4, copy.transform.childCount);
        copy.CreateMesh();
        Mesh mesh = copy.GetComponent<MeshFilter>().sharedMesh;
        // Every vertex must have a UV.
        Assert.Equal(mesh.vertexCount, mesh.uv.Length);
    }

    [Fact]
    public void AConcaveOutlineIsTriangulatedToExactlyItsArea()
    {
        PolygonBuilding building = null;
        List<Transform> points = new List<Transform>();
        World.Load(() =>
        {
            building = new GameObject("Ground").AddComponent<PolygonBuilding>();
            // An L shape: a 4x1 bar along the bottom plus a 1x2 column above its left end, for an
            // area of 4 + 2 = 6.
            Vector2[] outline = { new Vector2(0, 0), new Vector2(4, 0), new Vector2(4, 1), new Vector2(1, 1), new Vector2(1, 3), new Vector2(0, 3) };
            foreach (Vector2 p in outline)
            {
                Transform t = new GameObject("P").transform;
                t.SetParent(building.transform);
                t.localPosition = p;
                points.Add(t);
            }
        });
        building.CreateMesh(points);
        Mesh mesh = building.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] v = mesh.vertices;
        int[] tris = mesh.triangles;
        float area = 0f;
        for (int i = 0; i < tris.Length; i += 3)
        {
            // The z of this cross product is twice the signed area of the triangle. Each one must
            // be negative (clockwise), so half of it is subtracted to add a positive area.
            float cross = Vector3.Cross(v[tris[i + 1]] - v[tris[i]], v[tris[i + 2]] - v[tris[i]]).z;
            Assert.True(cross < 0f);
            area -= cross / 2f;
        }
        Assert.Equal(6f, area, 4);

        // The quick build sets no UVs; planar mapping spreads them over the outline's bounds.
        building.OptimizedMeshCreation(points);
        building.PlanarUVMapping();
        mesh = building.GetComponent<MeshFilter>().sharedMesh;
        Assert.Equal(mesh.vertexCount, mesh.uv.Length);
        // The UVs are x / 4 and y / 3, the outline's width and height. For example, vertex (4, 1)
        // maps to (1, 0.333).
        for (int i = 0; i < mesh.vertexCount; i++)
            Assert.Equal(new Vector2(mesh.vertices[i].x / 4f, mesh.vertices[i].y / 3f), mesh.uv[i]);
    }

    [Fact]
    public void ThePermissionCallbackGrantsAndTheStoreSavesItsRecord()
    {
        World.FreshDevice();
        // Loading IAP on a fresh device must not write playerInfo.dat yet.
        World.Load(() => new GameObject("IAP").AddComponent<IAP>());
        World.Run(0.1f);
        string record = Path.Combine(Application.persistentDataPath, "playerInfo.dat");
        Assert.False(File.Exists(record));
        AndroidMessage.showDialog("Storage", "Allow saving?", "OK");
        // The callback is called directly on a new bridge object after showDialog, and it must
        // write the record.
        new GameObject("Bridge").AddComponent<AndroidMessage>().OnMessagePopUpCallBack();
        Assert.True(File.Exists(record));
    }
}
