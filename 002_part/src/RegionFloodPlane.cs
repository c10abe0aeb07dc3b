/*
 * Shows a flood overlay on the map for each region that is currently flooded. Start caches the
 * MeshRenderer found on each assigned plane object or its children. Update then copies each
 * region's isFlooded flag from DataController into the matching renderer's enabled state every
 * frame. The primary and the second Khyber planes both follow the KHYBER region.
 */
using UnityEngine;

public class RegionFloodPlane : MonoBehaviour
{
    public GameObject khyberPlane;
    public GameObject fataPlane;
    public GameObject punjabNorthPlane;
    public GameObject pubjabSouthPlane;
    public GameObject northBaloPlane;
    public GameObject southBaloPlane;
    public GameObject northSindhPlane;
    public GameObject southSindhPlane;

    private MeshRenderer khyber;
    private MeshRenderer fata;
    private MeshRenderer punjabN;
    private MeshRenderer punjabS;
    private MeshRenderer nBalo;
    private MeshRenderer sBalo;
    private MeshRenderer nSindh;
    private MeshRenderer sSindh;

    /// <summary>
    /// A second overlay for the KHYBER region, driven by the same flag as the first.
    /// </summary>
    public GameObject khyberPlane2;
    private MeshRenderer khyber2;

    private void Start()
    {
        khyber = khyberPlane.GetComponentInChildren<MeshRenderer>();
        fata = fataPlane.GetComponentInChildren<MeshRenderer>();
        punjabN = punjabNorthPlane.GetComponentInChildren<MeshRenderer>();
        punjabS = pubjabSouthPlane.GetComponentInChildren<MeshRenderer>();
        nBalo = northBaloPlane.GetComponentInChildren<MeshRenderer>();
        sBalo = southBaloPlane.GetComponentInChildren<MeshRenderer>();
        nSindh = northSindhPlane.GetComponentInChildren<MeshRenderer>();
        sSindh = southSindhPlane.GetComponentInChildren<MeshRenderer>();
        khyber2 = khyberPlane2.GetComponentInChildren<MeshRenderer>();
    }

    private void Update()
    {
        // A Unity object tests false when missing or destroyed, so planes without a renderer are
        // left alone.
        if(khyber)
        {
            khyber.enabled = DataController.get.GetRegion(RegionID.KHYBER).isFlooded;
        }

        if(fata)
        {
            fata.enabled = DataController.get.GetRegion(RegionID.FATA).isFlooded;
        }

        if(punjabN)
        {
            punjabN.enabled = DataController.get.GetRegion(RegionID.PUNJABNORTH).isFlooded;
        }

        if(punjabS)
        {
            punjabS.enabled = DataController.get.GetRegion(RegionID.PUNJABSOUTH).isFlooded;
        }

        if(nBalo)
        {
            nBalo.enabled = DataController.get.GetRegion(RegionID.NORTHBALO).isFlooded;
        }

        if(sBalo)
        {
            sBalo.enabled = DataController.get.GetRegion(RegionID.SOUTHBALO).isFlooded;
        }

        if(nSindh)
        {
            nSindh.enabled = DataController.get.GetRegion(RegionID.NORTHSINDH).isFlooded;
        }

        if(sSindh)
        {
             sSindh.enabled = DataController.get.GetRegion(RegionID.SOUTHSINDH).isFlooded;
        }

        if(khyber2)
        {
            khyber2.enabled = DataController.get.GetRegion(RegionID.KHYBER).isFlooded;
        }
    }
}
