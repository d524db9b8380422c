using System;

namespace MegaFiers
{
	/// <summary>
	/// This attribute is a convenient replacement for long series of the if..else in the OnInspector GUI.
	/// See usages for example.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class Adjust : Attribute
	{
		public string	name;
		public float	min;
		public float	max;
		/// <summary>
		/// Stays 0.1 unless a constructor sets it.
		/// </summary>
		public float	step	= 0.1f;
		// This parameter specifies if Adjust value should be preserved in the edit/play modes
		public bool		save = true;

		/// <summary>
		/// Name-only and parameterless forms leave min and max at 0.
		/// </summary>
		public Adjust(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Leaves name null.
		/// </summary>
		public Adjust(float min, float max, float step = 0.1f)
		{
			this.min	= min;
			this.max	= max;
			this.step	= step;
		}

		public Adjust(string name, float min, float max, float step = 0.1f)
		{
			this.name	= name;
			this.min	= min;
			this.max	= max;
			this.step	= step;
		}

		/// <summary>
		/// The only constructor that can turn off save, which otherwise stays true.
		/// </summary>
		public Adjust(string name, float min, float max, float step = 0.1f, bool save = true)
		{
			this.name	= name;
			this.min	= min;
			this.max	= max;
			this.step	= step;
			this.save	= save;
		}

		public Adjust()
		{
		}
	}
}
