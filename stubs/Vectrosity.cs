// Stand-in for the Vectrosity plug-in: a line that prints its points when drawn.
using System;
using System.Linq;
using UnityEngine;

namespace Vectrosity
{
	public enum LineType
	{
		Continuous
	}

	public enum Joins
	{
		Weld
	}

	public class VectorLine
	{
		public Vector3[] points3;
		public GameObject vectorObject;
		public Joins joins;
		public int sortingLayerID, sortingOrder;

		public VectorLine (string name, Vector3[] points, Material material, float width, LineType type)
		{
			points3 = points;
			vectorObject = new GameObject (name);
		}

		// Nothing is rendered here, so the colour is not kept.
		public void SetColor (Color color)
		{
		}

		public void Draw3D ()
		{
			Console.WriteLine ("line " + string.Join (" ", points3.Select (p => "(" + p.x + "," + p.y + ")")));
		}
	}
}
