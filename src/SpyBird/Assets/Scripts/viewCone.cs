/*
 * Casts a fan of rays from the guard each frame to find the player and builds a fan mesh from the
 * hit points for drawing. Update fills _rayHits and raises PlayerSpotted for each ray that first
 * hits an object tagged "Player"; LateUpdate then turns the same hits into triangles in local
 * space. SetConeSize tweens the fan angle.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Zaldaren {
	public class viewCone : MonoBehaviour {
		[SerializeField] float _viewDistance = 10f;
		[SerializeField] float _coneAngle = 60f;
		[SerializeField] uint _rayCount = 3;

		MeshFilter _mf;
		Mesh _mesh;

		int _layerMask;

		List<Vector3> _rayHits = new List<Vector3>();

		List<Vector3> _vert = new List<Vector3>();
		List<int> _tri = new List<int>();
		// Start is called before the first frame update
		void Start() {
			_mesh = new Mesh();
			_mf = GetComponent<MeshFilter>();
			_mf.sharedMesh = _mesh;


			// Rays stop only on the walls, player and door layers, so walls and doors can hide the
			// player.
			_layerMask = (1 << LayerMask.NameToLayer("walls")) | (1 << LayerMask.NameToLayer("player")) | (1 << LayerMask.NameToLayer("door"));
		}

		public event Action<Transform> PlayerSpotted;

		public bool PlayerInSight { get; private set; }

		// Update is called once per frame
		void Update() {
			_rayHits.Clear();
			// With the defaults of 60 degrees and 3 rays, the rays are cast at -30, -10 and 10
			// degrees from transform.right.
			float step = _coneAngle / _rayCount;
			float angle = _coneAngle * -0.5f;

			Vector3 dir = Quaternion.Euler(0f, 0f, angle) * transform.right;

			PlayerInSight = false;

			for(uint i = 0; i < _rayCount; ++i) {
				RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, _viewDistance, _layerMask);
				if(hit.collider == null) {
					_rayHits.Add(transform.position + (dir * _viewDistance));
				} else {
					_rayHits.Add(hit.point);
					if(hit.collider.gameObject.CompareTag("Player")) {
						PlayerInSight = true;
						// PlayerSpotted can be raised several times in one frame, once for each
						// ray that hits the player.
						PlayerSpotted(hit.collider.transform);
					}
				}
				angle += step;
				dir = Quaternion.Euler(0f, 0f, angle) * transform.right;
			}
		}

		private void LateUpdate() {
			RenderCone();
		}

		void RenderCone() {
			_vert.Clear();
			_tri.Clear();
			// Vertex 0 is the cone origin and vertex i + 1 is ray i's hit point, so each triangle
			// joins the origin to two neighbouring hits; three rays give two triangles.
			_vert.Add(Vector3.zero);
			for(int i = 0; i < _rayCount; ++i) {
				_vert.Add(transform.InverseTransformPoint(_rayHits[i]));
				if(i > 0) {
					_tri.Add(0);
					_tri.Add(i);
					_tri.Add(i + 1);
				}
			}

			_mesh.vertices = _vert.ToArray();
			_mesh.triangles = _tri.ToArray();
		}

		public void SetConeSize(float angle, float time) {
			DOTween.To(() => _coneAngle, x => _coneAngle = x, angle, time);
		}
	}
}
