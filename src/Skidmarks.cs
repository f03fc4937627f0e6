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
markSection markSection = this.skidmarks[this.numMarks % this.maxMarks];
markSection.pos = pos + normal * this.groundOffset;
markSection.normal = normal;
markSection.intensity = intensity;
markSection.lastIndex = lastIndex;
if (lastIndex != -1)
{
markSection markSection2 = this.skidmarks[lastIndex % this.maxMarks];
Vector3 vector = markSection.pos - markSection2.pos;
// Crossing the travel direction with the surface normal gives the sideways axis, and the two edges
// lie half a width to each side of the centre.
Vector3 normalized = Vector3.Cross(vector, normal).normalized;
markSection.posl = markSection.pos + normalized * this.markWidth * 0.5f;
markSection.posr = markSection.pos - normalized * this.markWidth * 0.5f;
markSection.tangent = new Vector4(normalized.x, normalized.y, normalized.z, 1.0f);
// The first section of a strip had no direction of its own, so it takes the new section's tangent
// and edge points.
if (markSection2.lastIndex == -1) 
{
markSection2.tangent = markSection.tangent;
markSection2.posl = markSection.pos + normalized * this.markWidth * 0.5f;
markSection2.posr = markSection.pos - normalized * this.markWidth * 0.5f;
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
int num = 0;
for (int i = 0; i < this.numMarks && i < this.maxMarks; i++)
{
// A section is drawn only if its predecessor's running index exceeds numMarks - maxMarks; with
// numMarks 1030 and maxMarks 1024, that index must be above 6.
if (this.skidmarks[i].lastIndex != -1 && this.skidmarks[i].lastIndex > this.numMarks - this.maxMarks)
{
num++;
}
}
Vector3[] array = new Vector3[num * 4];
Vector3[] array2 = new Vector3[num * 4];
Vector4[] array3 = new Vector4[num * 4];
Color[] array4 = new Color[num * 4];
Vector2[] array5 = new Vector2[num * 4];
int[] array6 = new int[num * 6];
num = 0;
for (int j = 0; j < this.numMarks && j < this.maxMarks; j++)
{
if (this.skidmarks[j].lastIndex != -1 && this.skidmarks[j].lastIndex > this.numMarks - this.maxMarks)
{
markSection markSection = this.skidmarks[j];
markSection markSection2 = this.skidmarks[markSection.lastIndex % this.maxMarks];
array[num * 4] = markSection2.posl;
array[num * 4 + 1] = markSection2.posr;
array[num * 4 + 2] = markSection.posl;
array[num * 4 + 3] = markSection.posr;
array2[num * 4] = markSection2.normal;
array2[num * 4 + 1] = markSection2.normal;
array2[num * 4 + 2] = markSection.normal;
array2[num * 4 + 3] = markSection.normal;
array3[num * 4] = markSection2.tangent;
array3[num * 4 + 1] = markSection2.tangent;
array3[num * 4 + 2] = markSection.tangent;
array3[num * 4 + 3] = markSection.tangent;
array4[num * 4] = new Color(0.0f, 0.0f, 0.0f, markSection2.intensity);
array4[num * 4 + 1] = new Color(0.0f, 0.0f, 0.0f, markSection2.intensity);
array4[num * 4 + 2] = new Color(0.0f, 0.0f, 0.0f, markSection.intensity);
array4[num * 4 + 3] = new Color(0.0f, 0.0f, 0.0f, markSection.intensity);
array5[num * 4] = new Vector2(0.0f, 0.0f);
array5[num * 4 + 1] = new Vector2(1f, 0.0f);
array5[num * 4 + 2] = new Vector2(0.0f, 1f);
array5[num * 4 + 3] = new Vector2(1f, 1f);
// Vertices run previous left, previous right, current left, current right, and the quad's two
// triangles are (0,2,1) and (2,3,1) counted from its first vertex.
array6[num * 6] = num * 4;
array6[num * 6 + 2] = num * 4 + 1;
array6[num * 6 + 1] = num * 4 + 2;
array6[num * 6 + 3] = num * 4 + 2;
array6[num * 6 + 5] = num * 4 + 1;
array6[num * 6 + 4] = num * 4 + 3;
num++;
}
}
// Vertices are assigned after Clear and before triangles, because Unity checks triangle indices
// against the current vertex count.
mesh.vertices = array;
mesh.normals = array2;
mesh.tangents = array3;
mesh.triangles = array6;
mesh.colors = array4;
mesh.uv = array5;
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
