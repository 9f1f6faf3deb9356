/*
 * Carries the vertex count and the vertex, UV and color arrays handed to MeshGeneratorDelegate
 * callbacks; copying the struct still shares its arrays.
 */
using UnityEngine;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
}
