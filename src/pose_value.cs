/*
 * Holds per-axis ranges for a transform and keeps each range's normalised position in its z
 * component in step with the m_add offset. Each character of m_range_name maps a range index to
 * the x, y or z field of m_add. reset derives z from the range and writes the first three offsets,
 * and refresh recomputes z from the current offsets.
 */
using UnityEngine;
using System.Collections . Generic ;

public class pose_value
{
	public Transform m_obj;
	public Vector3 m_pos = new Vector3 (0, 0, 0);
	public Vector3 m_base;
	public Vector3 m_add;

	public List<Vector3> m_range = new List<Vector3> ();
	public string m_name;
    public string m_range_name;

    /// <summary>
    /// Characters other than x, y or z are ignored, and an index past the string's length throws.
    /// </summary>
    void setADD( int index , float value ){
        if( m_range_name[index] == 'x' ){
            m_add.x = value;
        }
        else if( m_range_name[index] == 'y' ){
            m_add.y = value;
        }
        else if( m_range_name[index] == 'z' ){
            m_add.z = value;
        }
    }

    float getADD( int index ){
        if( m_range_name[index] == 'x' ){
            return m_add.x;
        }
        else if( m_range_name[index] == 'y' ){
            return m_add.y;
        }
        else if( m_range_name[index] == 'z' ){
            return m_add.z;
        }
        return 0;
    }

    public void reset(){
        for( int i=0 ; i<m_range.Count ; i++ ){
            // For x=-10 and y=30, the span is 40 and z is 30/40=0.75, so the offset becomes
            // 0.75*40+30=60.
            float _m = Mathf.Abs( m_range[i].y - m_range[i].x ) ;
            Vector3 _temp = m_range[i];
            _temp.z = Mathf.Abs( m_range[i].y )/_m;
            m_range[i] = _temp;
            if( i<3 ){
                setADD( i , _temp.z*_m + m_range[i].y );
            }
        }
    }

    public void refresh(){
        for( int i=0 ; i<m_range.Count ; i++ ){
            float _m = Mathf.Abs( m_range[i].y - m_range[i].x ) ;
            Vector3 _temp = m_range[i];
            // Inverse of reset: an offset of 60 with y=30 and a span of 40 gives z=0.75. Unlike
            // reset, this covers every entry, so m_range_name must be as long as m_range.
            _temp.z = ( getADD( i ) - m_range[i].y )/_m;
            m_range[i] = _temp;
        }
    }


}
