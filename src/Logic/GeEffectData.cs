namespace Logic
{
    /// <summary>
    /// Spawn arguments of one effect, kept while its pool has not loaded yet.
    /// </summary>
    public class GeEffectData
    {
        public int iID;
        public string kFileName;
        public int iPosX;
        public int iPosZ;
        public long iUnitID;
        public string kAttachTo;
        public bool bHangingEffect;
        public double dbFace;
    }
}
