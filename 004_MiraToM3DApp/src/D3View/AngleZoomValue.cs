/*
 * Holds one saved view, made of an ID, a name, three rotation angles and a zoom, and turns it to
 * and from a single comma-separated text line. Clone works by serializing and deserializing, so a
 * copy goes through the same text form used for storage.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace MiraTo.M3DApp.D3View
{
	public class AngleZoomValue : ICloneable
	{
		int id;
		string name;
		double angleX;
		double angleY;
		double angleZ;
		double zoom;


		public AngleZoomValue()
		{
		}
		public AngleZoomValue( int id, string name, double angleX, double angleY, double angleZ, double zoom )
		{
			// The constructor assigns the fields as given and does no range checking.
			this.name = name;
			this.angleX = angleX;
			this.angleY = angleY;
			this.angleZ = angleZ;
			this.zoom = zoom;
			this.id = id;
		}

		/// <summary>
		/// ID
		/// </summary>
		public int ID { get { return this.id; } set { this.id = value; } }

		/// <summary>
		/// 登録名
		/// </summary>
		public string Name { get { return this.name; } set { this.name = value; } }

		/// <summary>
		/// X軸回転角度
		/// </summary>
		public double AngleX { get { return this.angleX; } set { this.angleX = value; } }

		/// <summary>
		/// Y軸回転角度
		/// </summary>
		public double AngleY { get { return this.angleY; } set { this.angleY = value; } }

		/// <summary>
		/// Z軸回転角度
		/// </summary>
		public double AngleZ { get { return this.angleZ; } set { this.angleZ = value; } }

		/// <summary>
		/// ズーム値
		/// </summary>
		public double Zoom { get { return this.zoom; } set { this.zoom = value; } }

		/// <summary>
		/// Because string.Concat writes a null name as empty, a clone of a value with a null Name
		/// has Name "".
		/// </summary>
		public object Clone()
		{
			var serializedData = this.Serialize();
			var newOne = new AngleZoomValue();
			newOne.Deserialize(serializedData);
			return newOne;
		}

		public string Serialize()
		{
			// The name comes last so that it can contain commas. Numbers use the converter's
			// invariant string form, so the decimal separator never is a comma.
			return string.Concat(this.id.ToString(),",",
				TypeDescriptor.GetConverter(this.angleX).ConvertToInvariantString(this.angleX), ",",
				TypeDescriptor.GetConverter(this.angleY).ConvertToInvariantString(this.angleY), ",",
				TypeDescriptor.GetConverter(this.angleZ).ConvertToInvariantString(this.angleZ), ",",
				TypeDescriptor.GetConverter(this.zoom).ConvertToInvariantString(this.zoom), ",",
				this.name );
		}

		public void Deserialize( string data )
		{
			// Fields come in the order Serialize writes them: ID, four numbers, then the name.
			// Everything after the fifth comma is joined back into the name, so
			// "3,10,20,30,1.5,front,left" gives the name "front,left". A line with fewer than six
			// fields throws.
			string[] ary = data.Split( new char[] { ',' } );
			int i = 0;
			this.id = int.Parse( ary[i++] );
			this.angleX = (double)TypeDescriptor.GetConverter( this.angleX ).ConvertFromInvariantString( ary[i++] );
			this.angleY = (double)TypeDescriptor.GetConverter( this.angleY ).ConvertFromInvariantString( ary[i++] );
			this.angleZ = (double)TypeDescriptor.GetConverter( this.angleZ ).ConvertFromInvariantString( ary[i++] );
			this.zoom = (double)TypeDescriptor.GetConverter( this.zoom ).ConvertFromInvariantString( ary[i++] );
			StringBuilder sb = new StringBuilder();
			sb.Append( ary[i++] );
			if ( i < ary.Length )
			{
				for ( ; i < ary.Length; ++i )
				{
					sb.Append( "," );
					sb.Append( ary[i] );
				}
			}
			this.name = sb.ToString();
		}
	}
}
