// Stand-in for the Unity engine, not Unity itself: plain physics on axis-aligned boxes, enough for
// the scripts' rays, triggers, character moves and bouncing balls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public abstract class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal abstract Vector3 HalfSize { get; }

        /// <summary>The world box: centre and half size scaled by localScale, rotation ignored.</summary>
        internal (Vector3 min, Vector3 max) Bounds() {
            Vector3 _c = transform.position + Vector3.Scale(center, transform.localScale);
            Vector3 _h = Vector3.Scale(HalfSize, transform.localScale);
            return (_c - _h, _c + _h);
        }
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => size * 0.5f;
    }

    public class SphereCollider : Collider {
        public float radius = 0.5f;
        internal override Vector3 HalfSize => Vector3.one * radius;
    }

    public class CharacterController : Collider {
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        internal override Vector3 HalfSize => new Vector3(radius, Math.Max(height / 2, radius), radius);

        /// <summary>Moves by speed per second; grounded when a collider is just under the feet.</summary>
        public bool SimpleMove(Vector3 speed) {
            transform.position += speed * Time.deltaTime;
            velocity = speed;
            isGrounded = Physics.Raycast(transform.position + Vector3.up * 0.1f, Vector3.down, out RaycastHit _, 0.2f, ~0);
            return isGrounded;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component {
        public float mass = 1;
        public Vector3 velocity;

        /// <summary>
        /// Unity stores added forces and applies them in the next physics step, scaling Force and
        /// Acceleration by the fixed step; this stub changes velocity at once and scales by
        /// Time.deltaTime.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
            velocity += mode == ForceMode.Force ? force * Time.deltaTime / mass
                : mode == ForceMode.Acceleration ? force * Time.deltaTime
                : mode == ForceMode.Impulse ? force / mass : force;
        }
    }

    public class Collision {
        public Collider collider;
    }

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Component, Collider)> touching = new HashSet<(Component, Collider)>();

        /// <summary>
        /// Unity's overload without a mask uses its default raycast layers, which leave out the
        /// Ignore Raycast layer; this stub passes ~0, so every layer counts.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, ~0);

        /// <summary>The nearest collider on the mask's layers within maxDistance, skipping any that the
        /// ray starts inside.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 _d = direction.normalized;
            foreach (Collider _c in Engine.Live<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)) {
                var (_min, _max) = _c.Bounds();
                float _near = 0, _far = maxDistance;
                bool _inside = true;
                for (int i = 0; i < 3; i++) {
                    _inside &= origin[i] > _min[i] && origin[i] < _max[i];
                    if (Math.Abs(_d[i]) < 1e-9f) {
                        if (origin[i] < _min[i] || origin[i] > _max[i]) _near = float.PositiveInfinity;
                        continue;
                    }
                    float _t1 = (_min[i] - origin[i]) / _d[i], _t2 = (_max[i] - origin[i]) / _d[i];
                    _near = Math.Max(_near, Math.Min(_t1, _t2));
                    _far = Math.Min(_far, Math.Max(_t1, _t2));
                }
                if (!_inside && _near <= _far && _near < hitInfo.distance) {
                    hitInfo = new RaycastHit { collider = _c, distance = _near, point = origin + _d * _near };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Overlap(Collider a, Collider b) {
            var (_aMin, _aMax) = a.Bounds();
            var (_bMin, _bMax) = b.Bounds();
            for (int i = 0; i < 3; i++) {
                if (_aMin[i] >= _bMax[i] || _aMax[i] <= _bMin[i]) return false;
            }
            return true;
        }

        /// <summary>Rigidbodies fall, land on top of solid colliders and bounce while fast, with
        /// OnCollisionEnter as a contact starts; a moving collider starting to overlap a trigger sends
        /// it OnTriggerEnter.</summary>
        internal static void Simulate(float deltaTime) {
            List<Collider> _colliders = Engine.Live<Collider>().Where(c => c.enabled).ToList();
            var _now = new HashSet<(Component, Collider)>();
            foreach (Rigidbody _body in Engine.Live<Rigidbody>()) {
                Collider _own = _body.GetComponent<Collider>();
                _body.velocity += gravity * deltaTime;
                _body.transform.position += _body.velocity * deltaTime;
                Collider _hit = _colliders.FirstOrDefault(c => _own && c != _own && !c.isTrigger && Overlap(_own, c));
                if (!_hit) continue;
                _body.transform.position += Vector3.up * (_hit.Bounds().max.y - _own.Bounds().min.y);
                float _bounce = -0.6f * _body.velocity.y;
                _body.velocity = new Vector3(_body.velocity.x, _bounce < 1 ? 0 : _bounce, _body.velocity.z);
                _now.Add((_body, _hit));
                if (!touching.Contains((_body, _hit))) Engine.Send(_body, "OnCollisionEnter", new Collision { collider = _hit });
            }
            foreach (Collider _mover in _colliders.Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null)) {
                foreach (Collider _trigger in _colliders.Where(c => c.isTrigger && c.gameObject != _mover.gameObject && Overlap(_mover, c))) {
                    _now.Add((_mover, _trigger));
                    if (!touching.Contains((_mover, _trigger))) Engine.Send(_trigger, "OnTriggerEnter", _mover);
                }
            }
            touching = _now;
        }
    }
}
