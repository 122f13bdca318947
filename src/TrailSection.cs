/*
 * Holds one trail cross-section: its world point, the direction its width spans, its creation time
 * used for expiry and fading, and a path index defaulting to -1.
 */
using UnityEngine;

public class TrailSection
{
    public Vector3	_pntSection; // pos current
    public Vector3	_dirPerpendicularSection;
    public int		_idxPath = -1;

    public float	_timeSectionStart; // The time is trail section made

    public void SetTrailSection(Vector3 pntSection, Vector3 dirPerpendicularSection,
        int idxPath, float timeSectionStart)
    {
        _pntSection = pntSection;
        _dirPerpendicularSection = dirPerpendicularSection;
        _idxPath = idxPath;
        _timeSectionStart = timeSectionStart;
    }
}
