/*
 * Holds the plain data for a 3D model: surface colours and texture for a material, a map of named
 * part lists, a sphere, and an axis-aligned box. VMMaterial compares materials by colour, name and
 * texture path, with a second comparison that ignores both name and texture. BoundingBox grows its
 * stored corners in place, either from each vertex of a VMPart or by merging another box. Its
 * other methods read those corners to give the centre and the diagonal length. Nothing here checks
 * input, so callers must seed the corners before growing them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
namespace VMModelContainer {
	public class VMMaterial : IEquatable<VMMaterial> {
		VMColor _DiffuseColor;
		VMColor _AmbientColor;
		VMColor _SpecularColor;
		VMColor _EmissiveColor;
		string _TexturePath;
		string _Name;
		/// <summary>
		/// Raw image bytes, kept alongside the format string below; neither field, nor the specular
		/// colour, takes part in either comparison.
		/// </summary>
		byte[] _TextureImageArr;
		string _TextureImageType;

		public string TextureImageType {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _TextureImageType; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _TextureImageType = value; }
		}

		public byte[] TextureImageArr {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _TextureImageArr; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _TextureImageArr = value; }
		}

		public string Name {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Name; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Name = value; }
		}
		public string TexturePath {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _TexturePath; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _TexturePath = value; }
		}
		public VMColor DiffuseColor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _DiffuseColor; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _DiffuseColor = value; }
		}
		public VMColor AmbientColor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _AmbientColor; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _AmbientColor = value; }
		}
		public VMColor SpecularColor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _SpecularColor; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _SpecularColor = value; }
		}
		public VMColor EmissiveColor {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _EmissiveColor; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _EmissiveColor = value; }
		}

		/// <summary>
		/// A colour counts only when it is non-null on both sides, and Name is checked only inside
		/// those colour tests. For example, if all three colour pairs have a null side, two
		/// materials with different names but the same TexturePath are equal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(VMMaterial m) {
			// Start as true so that a colour missing on either side does not make the materials
			// unequal.
			bool ambient = true;
			bool diffuse = true;
			bool emissive = true;
			if (m != null) {
				if (m.AmbientColor != null && AmbientColor != null) {
					ambient = ((m.AmbientColor.R == AmbientColor.R) && (m.AmbientColor.G == AmbientColor.G) && (m.AmbientColor.B == AmbientColor.B) && (m.AmbientColor.A == AmbientColor.A))
						&& ((m.Name == Name));
				}
				if (m.DiffuseColor != null && DiffuseColor != null) {
					diffuse = ((m.DiffuseColor.R == DiffuseColor.R) && (m.DiffuseColor.G == DiffuseColor.G) && (m.DiffuseColor.B == DiffuseColor.B) && (m.DiffuseColor.A == DiffuseColor.A))
						&& ((m.Name == Name));
				}
				if (m.EmissiveColor != null && EmissiveColor != null) {
					emissive = ((m.EmissiveColor.R == EmissiveColor.R) && (m.EmissiveColor.G == EmissiveColor.G) && (m.EmissiveColor.B == EmissiveColor.B) && (m.EmissiveColor.A == EmissiveColor.A))
						&& ((m.Name == Name));
				}
			}
			// A null argument is never equal; TexturePath is compared as a string value, so two
			// null paths match.
			if (m != null && ambient && diffuse && emissive
				&& ((m.TexturePath == TexturePath))) {
				return true;
			}
			else {
				return false;
			}
		}

		/// <summary>
		/// Uses the same colour rules as Equals but drops both the Name and the TexturePath checks,
		/// so it can match where Equals does not.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool MatEqualIgnoreTexture(VMMaterial m) {
			bool ambient = true;
			bool diffuse = true;
			bool emissive = true;
			if (m != null) {
				if (m.AmbientColor != null && AmbientColor != null) {
					ambient = ((m.AmbientColor.R == AmbientColor.R) && (m.AmbientColor.G == AmbientColor.G) && (m.AmbientColor.B == AmbientColor.B) && (m.AmbientColor.A == AmbientColor.A));
				}
				if (m.DiffuseColor != null && DiffuseColor != null) {
					diffuse = ((m.DiffuseColor.R == DiffuseColor.R) && (m.DiffuseColor.G == DiffuseColor.G) && (m.DiffuseColor.B == DiffuseColor.B) && (m.DiffuseColor.A == DiffuseColor.A));
				}
				if (m.EmissiveColor != null && EmissiveColor != null) {
					emissive = ((m.EmissiveColor.R == EmissiveColor.R) && (m.EmissiveColor.G == EmissiveColor.G) && (m.EmissiveColor.B == EmissiveColor.B) && (m.EmissiveColor.A == EmissiveColor.A));
				}
			}
			if (m != null && ambient && diffuse && emissive) {
				return true;
			}
			else {
				return false;
			}
		}


		/// <summary>
		/// Every instance gets the same hash, so any two materials Equals treats as equal also
		/// share a hash; hashed collections then settle each lookup with Equals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode() {
			return 0;
		}
	}

	//====================================================================================
	public class RevTree {
		/// <summary>
		/// Maps a string key to a list of VMPart.
		/// </summary>
		public Dictionary<string, List<VMPart>> rTree;
		string _displayDWG;
	}

	//====================================================================================
	public class Sphere3D {
		/// <summary>
		/// Radius is stored as given, with no check for sign.
		/// </summary>
		Point3D _Center;
		double _Radius;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sphere3D() {}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Sphere3D(Point3D center, double radius) {
			_Center = center;
			_Radius = radius;
		}
		public Point3D Center {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Center; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Center = value; }
		}
		public double Radius {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Radius; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Radius = value; }
		}
	}

	//====================================================================================
	public class BoundingBox {
		/// <summary>
		/// With the parameterless constructor, both corners start at the origin, so growing from
		/// there always keeps (0,0,0) inside the box.
		/// </summary>
		Point3D _Max;
		Point3D _Min;
		Point3D _Rotation;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BoundingBox() {}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BoundingBox(Point3D min, Point3D max) {
			_Min = min;
			_Max = max;
		}
		public Point3D Max {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Max; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Max = value; }
		}
		public Point3D Min {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Min; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Min = value; }
		}
		public Point3D Rotation {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return _Rotation; }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { _Rotation = value; }
		}
		/// <summary>
		/// Widens the box so every vertex of every face of the part lies inside it; the box never
		/// shrinks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateBoundingBox(VMPart m) {
			foreach (VMFace face in m.faceList) {
				foreach (Point3D p in face.vertices) {
					// Writes the struct fields directly, because setting X on the Point3D returned
					// by the Max property would only change a copy and does not compile.
					_Max.X = (p.X > Max.X) ? p.X : Max.X;
					_Max.Y = (p.Y > Max.Y) ? p.Y : Max.Y;
					_Max.Z = (p.Z > Max.Z) ? p.Z : Max.Z;

					_Min.X = (p.X < Min.X) ? p.X : Min.X;
					_Min.Y = (p.Y < Min.Y) ? p.Y : Min.Y;
					_Min.Z = (p.Z < Min.Z) ? p.Z : Min.Z;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public double DiagonalLength() {
			double a = Max.X - Min.X;
			double b = Max.Y - Min.Y;
			double c = Max.Z - Min.Z;
			// The length is cast to float before rounding to five decimals, so only about seven
			// significant digits survive. A box from (0,0,0) to (1,2,2) gives sqrt(9) = 3.
			return Math.Round((float)Math.Sqrt(a * a + b * b + c * c), 5);
		}

		/// <summary>
		/// Gives the same midpoint as GetCenter; min (0,0,0) and max (2,4,6) give (1,2,3).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Point3D Center() {
			return new Point3D((Min.X + Max.X) * 0.5, (Min.Y + Max.Y) * 0.5, (Min.Z + Max.Z) * 0.5);
		}

		/// <summary>
		/// Merges another box into this one, and a null argument leaves it unchanged. With this box
		/// at min (0,0,0) and max (1,1,1), merging min (-1,2,0) and max (3,0.5,1) gives min
		/// (-1,0,0) and max (3,1,1).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetBoundingBox(BoundingBox m) {
			if (m != null) {
				// Builds new points and assigns them through the properties, since each axis is
				// chosen separately from the two boxes.
				Min = new Point3D((m.Min.X < Min.X) ? m.Min.X : Min.X, (m.Min.Y < Min.Y) ? m.Min.Y : Min.Y, (m.Min.Z < Min.Z) ? m.Min.Z : Min.Z);
				Max = new Point3D((m.Max.X > Max.X) ? m.Max.X : Max.X, (m.Max.Y > Max.Y) ? m.Max.Y : Max.Y, (m.Max.Z > Max.Z) ? m.Max.Z : Max.Z);
			}
		}

		/// <summary>
		/// Returns a new point, so changing it does not move the box.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Point3D GetCenter() {
			Point3D newCenter = new Point3D();
			newCenter.X = ((Max.X) + (Min.X)) / 2;
			newCenter.Y = ((Max.Y) + (Min.Y)) / 2;
			newCenter.Z = ((Max.Z) + (Min.Z)) / 2;
			return newCenter;
		}
	}
}
