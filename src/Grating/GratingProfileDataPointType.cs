/*
 * Profile data point tags: e_dd is 0, e_arc_nde is 1.
 */
namespace Grating
{
    public enum GratingProfileDataPointType { 
        e_dd,
        e_arc_nde,

    }
}
