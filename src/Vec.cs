/*
 * A mutable three-component float vector backed by an array. Arithmetic operators return new
 * vectors, while the indexer and Normalize change the vector in place. The two-argument
 * constructor sets z to 0 so 2D positions can travel as Vec3.
 */
using System;

namespace FlowMarkt {
    public class Vec3 {
        private Single[] v;

        public Vec3() {
            v = new Single[3];
            v[0] = v[1] = v[2] = 0;
        }

        public Vec3(Single x, Single y, Single z) {
            v = new Single[3];
            v[0] = x;
            v[1] = y;
            v[2] = z;
        }

        public Vec3(Single x, Single y) {
            v = new Single[3];
            v[0] = x;
            v[1] = y;
            v[2] = 0;
        }

        public Vec3(Single[] u) {
            // Copies the first three entries, so the vector does not share the caller's array;
            // shorter arrays throw.
            if (u.Length >= 3) {
                v = new Single[3];
                for (int i=0; i<3; i++)
                    v[i] = u[i];
            } else {
                throw new IndexOutOfRangeException();
            }
        }

        public Single this[int i]
        {
            get { return v[i]; }
            set { v[i] = value; }
        }

        public static Vec3 operator +(Vec3 _first, Vec3 _second) {
            Vec3 tmp = new Vec3();
            for (int i=0; i<3; i++)
                tmp[i] = _first[i] + _second[i];
            return tmp;
        }

        public static Vec3 operator -(Vec3 _first, Vec3 _second) {
            Vec3 tmp = new Vec3();
            for (int i=0; i<3; i++)
                tmp[i] = _first[i] - _second[i];
            return tmp;
        }

        public static Vec3 operator *(Vec3 _vec, Single _scalar) {
            Vec3 tmp = new Vec3();
            for (int i=0; i<3; i++)
                tmp[i] = _vec[i] * _scalar;
            return tmp;
        }

        public static Vec3 operator /(Vec3 _vec, Single _scalar) {
            Vec3 tmp = new Vec3();
            for (int i=0; i<3; i++)
                tmp[i] = _vec[i] / _scalar;
            return tmp;
        }

        /// <summary>
        /// Compares components exactly, with no tolerance; notEqual is its negation.
        /// </summary>
        public static Boolean equal(Vec3 _first, Vec3 _second) {
            for (int i=0; i<3; i++)
                if (_first[i] != _second[i])
                    return false;
            return true;
        }

        public static Boolean notEqual(Vec3 _first, Vec3 _second) {
            for (int i=0; i<3; i++)
                if (_first[i] != _second[i])
                    return true;
            return false;
        }

        public static Vec3 operator - (Vec3 _vec) {
            // Negation reuses scalar multiplication by -1.
            return _vec * (-1.0f);
        }

        public Single Norm() {
            // Returns the squared length without a square root: (3,4,0) gives 25, while Length
            // gives 5.
            return v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
        }

        public Single Length() {
            return (Single)System.Math.Sqrt(Norm());
        }

        public void Normalize() {
            // For a zero vector this divides 0 by 0 and every component becomes NaN.
            Single length = Length();
            for (int i=0; i<3; i++)
                this[i] /= length;
        }

        public Single dist2(Vec3 _vec) {
            // Squared distance, with no square root taken.
            Vec3 tmp = this - _vec;
            return tmp.Norm();
        }

        public Single dist(Vec3 _vec) {
            Vec3 tmp = this - _vec;
            return tmp.Length();
        }

        public Single Dot(Vec3 _vec) {
            return v[0]*_vec[0] + v[1]*_vec[1] + v[2]*_vec[2];
        }

        public Vec3 Cross(Vec3 _vec) {
            // Right-handed cross product: (1,0,0) crossed with (0,1,0) gives (0,0,1).
            return new Vec3(v[1]*_vec[2] - v[2]*_vec[1],
                            v[2]*_vec[0] - v[0]*_vec[2],
                            v[0]*_vec[1] - v[1]*_vec[0]);
        }

        public override string ToString() {
            // Numbers are formatted with the current culture's settings.
            return "["+v[0]+", "+v[1]+", "+v[2]+"]";
        }

        public void Print() {
            Console.WriteLine(this.ToString());
        }

    }
}
