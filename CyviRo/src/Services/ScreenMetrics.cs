namespace CyviRo.Services
{
    /// <summary>
    /// The device screen: Width and Height in device-independent units, Density the pixels per unit.
    /// </summary>
    public struct ScreenMetrics
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double Density { get; set; }
    }
}
