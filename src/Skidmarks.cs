/*
 * Stores skid mark sections in a fixed ring and rebuilds them as one quad mesh on this object's
 * MeshFilter. To chain a new section to the previous one, callers pass back the index that
 * AddSkidMark last returned, or -1 to start a new strip. Adding a section only records its data
 * and sets a dirty flag, and LateUpdate rebuilds the whole mesh at most once per frame. Past
 * maxMarks sections, new ones overwrite the oldest slots.
 */
using UnityEngine;




public class Skidmarks: MonoBehaviour
{public int maxMarks = 1024;

public float markWidth = 1.0f;

public float groundOffset = 0.02f;

/// <summary>
/// Count of all sections ever added, never wrapped; the slot in use is numMarks % maxMarks.
/// </summary>
private int numMarks;

private markSection[] skidmarks;

private bool updated = false;

private void Awake()
{
this.skidmarks = new markSection[this.maxMarks];
for (int i = 0; i < this.maxMarks; i++) 
{
this.skidmarks[i] = new markSection();
}
if (((MeshFilter)base.GetComponent(typeof(MeshFilter))).mesh == null)
{
((MeshFilter)base.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
}
}

public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
{
// Intensity is clamped to at most 1; a negative value adds nothing and returns -1, which also
// works as lastIndex to start a fresh strip.
if (intensity > 1.0f)
{
intensity = 1.0f;
}
if (intensity < 0f)
{
return -1;
}
// With maxMarks 1024 and numMarks 1029 this writes slot 5, replacing the sixth mark ever added.
markSection section = this.skidmarks[this.numMarks % this.maxMarks];
section.pos = pos + normal * this.groundOffset;
section.normal = normal;
section.intensity = intensity;
section.lastIndex = lastIndex;
if (lastIndex != -1)
{
markSection prevSection = this.skidmarks[lastIndex % this.maxMarks];
Vector3 direction = section.pos - prevSection.pos;
// Crossing the travel direction with the surface normal gives the sideways axis, and the two edges
// lie half a width to each side of the centre.
Vector3 sideways = Vector3.Cross(direction, normal).normalized;
section.posl = section.pos + sideways * this.markWidth * 0.5f;
section.posr = section.pos - sideways * this.markWidth * 0.5f;
section.tangent = new Vector4(sideways.x, sideways.y, sideways.z, 1.0f);
// The first section of a strip had no direction of its own, so it takes the new section's tangent
// and edge points.
if (prevSection.lastIndex == -1) 
{
prevSection.tangent = section.tangent;
prevSection.posl = section.pos + sideways * this.markWidth * 0.5f;
prevSection.posr = section.pos - sideways * this.markWidth * 0.5f;
}
}
this.numMarks++;
this.updated = true;
// Returns the running count rather than the slot, so LateUpdate can tell how old a predecessor is.
return this.numMarks - 1;
}

private void LateUpdate()
{
if (!this.updated)
{
return;
}
this.updated = false;
Mesh mesh = ((MeshFilter)base.GetComponent(typeof(MeshFilter))).mesh;
mesh.Clear();
int quadCount = 0;
for (int i = 0; i < this.numMarks && i < this.maxMarks; i++)
{
// A section is drawn only if its predecessor's running index exceeds numMarks - maxMarks; with
// numMarks 1030 and maxMarks 1024, that index must be above 6.
if (this.skidmarks[i].lastIndex != -1 && this.skidmarks[i].lastIndex > this.numMarks - this.maxMarks)
{
quadCount++;
}
}
Vector3[] vertices = new Vector3[quadCount * 4];
Vector3[] normals = new Vector3[quadCount * 4];
Vector4[] tangents = new Vector4[quadCount * 4];
Color[] colors = new Color[quadCount * 4];
Vector2[] uvs = new Vector2[quadCount * 4];
int[] triangles = new int[quadCount * 6];
quadCount = 0;
for (int j = 0; j < this.numMarks && j < this.maxMarks; j++)
{
if (this.skidmarks[j].lastIndex != -1 && this.skidmarks[j].lastIndex > this.numMarks - this.maxMarks)
{
markSection section = this.skidmarks[j];
markSection prevSection = this.skidmarks[section.lastIndex % this.maxMarks];
vertices[quadCount * 4] = prevSection.posl;
vertices[quadCount * 4 + 1] = prevSection.posr;
vertices[quadCount * 4 + 2] = section.posl;
vertices[quadCount * 4 + 3] = section.posr;
normals[quadCount * 4] = prevSection.normal;
normals[quadCount * 4 + 1] = prevSection.normal;
normals[quadCount * 4 + 2] = section.normal;
normals[quadCount * 4 + 3] = section.normal;
tangents[quadCount * 4] = prevSection.tangent;
tangents[quadCount * 4 + 1] = prevSection.tangent;
tangents[quadCount * 4 + 2] = section.tangent;
tangents[quadCount * 4 + 3] = section.tangent;
colors[quadCount * 4] = new Color(0.0f, 0.0f, 0.0f, prevSection.intensity);
colors[quadCount * 4 + 1] = new Color(0.0f, 0.0f, 0.0f, prevSection.intensity);
colors[quadCount * 4 + 2] = new Color(0.0f, 0.0f, 0.0f, section.intensity);
colors[quadCount * 4 + 3] = new Color(0.0f, 0.0f, 0.0f, section.intensity);
uvs[quadCount * 4] = new Vector2(0.0f, 0.0f);
uvs[quadCount * 4 + 1] = new Vector2(1f, 0.0f);
uvs[quadCount * 4 + 2] = new Vector2(0.0f, 1f);
uvs[quadCount * 4 + 3] = new Vector2(1f, 1f);
// Vertices run previous left, previous right, current left, current right, and the quad's two
// triangles are (0,2,1) and (2,3,1) counted from its first vertex.
triangles[quadCount * 6] = quadCount * 4;
triangles[quadCount * 6 + 2] = quadCount * 4 + 1;
triangles[quadCount * 6 + 1] = quadCount * 4 + 2;
triangles[quadCount * 6 + 3] = quadCount * 4 + 2;
triangles[quadCount * 6 + 5] = quadCount * 4 + 1;
triangles[quadCount * 6 + 4] = quadCount * 4 + 3;
quadCount++;
}
}
// Vertices are assigned after Clear and before triangles, because Unity checks triangle indices
// against the current vertex count.
mesh.vertices = vertices;
mesh.normals = normals;
mesh.tangents = tangents;
mesh.triangles = triangles;
mesh.colors = colors;
mesh.uv = uvs;
}

private class markSection
{
public int lastIndex;

public float intensity;

public Vector3 pos = Vector3.zero;

public Vector3 normal = Vector3.zero;

public Vector4 tangent = Vector4.zero;

public Vector3 posl = Vector3.zero;

public Vector3 posr = Vector3.zero;}}
