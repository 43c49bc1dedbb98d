/*
 * Holds the option enums for a particle system: where particles come from and how they are
 * emitted, sorted, colored and blended, what manipulators do to them, and how events reach
 * listeners. OnPlaygroundParticle is the callback type that receives one event particle.
 */
namespace ParticlePlayground
{
    public enum BRUSHDETAILC
    {
        Perfect,
        High,
        Medium,
        Low,
    }

    public enum COLLISIONTYPEC
    {
        Physics3D,
        Physics2D,
    }

    public enum COLORSOURCEC
    {
        Source,
        LifetimeColor,
        LifetimeColors,
    }

    public enum EMISSIONMODEC
    {
        Time,
        Scripted,
    }

    public enum EVENTBROADCASTC
    {
        Target,
        EventListeners,
        Both,
    }

    public enum EVENTINHERITANCEC
    {
        User,
        Particle,
        Source,
    }

    public enum EVENTTYPEC
    {
        Birth,
        Death,
        Collision,
        Time,
    }

    public enum LERPTYPEC
    {
        PositionColor,
        Position,
        Color,
    }

    public enum MANIPULATORPROPERTYTRANSITIONC
    {
        None,
        Lerp,
        Linear,
    }

    public enum MANIPULATORPROPERTYTYPEC
    {
        None,
        Color,
        Velocity,
        AdditiveVelocity,
        Size,
        Target,
        Death,
        /// <summary>
        /// Attractor is 7 and Vortex is 11 here, but they are 1 and 6 in MANIPULATORTYPEC, so a
        /// value cast from one enum to the other lands on a different member.
        /// </summary>
        Attractor,
        Gravitational,
        Repellent,
        LifetimeColor,
        Vortex,
        MeshTarget,
        SkinnedMeshTarget,
    }

    public enum MANIPULATORSHAPEC
    {
        Sphere,
        Box,
    }

    public enum MANIPULATORTYPEC
    {
        None,
        Attractor,
        AttractorGravitational,
        Repellent,
        Property,
        Combined,
        Vortex,
    }

    public enum MESHMODEC
    {
        Uv,
        Vertex,
    }

    public enum OVERFLOWMODEC
    {
        SourceTransform,
        World,
        SourcePoint,
    }

    public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);

    public enum PIXELMODEC
    {
        Bilinear,
        Pixel32,
    }

    public enum PLAYGROUNDORIGINC
    {
        /// <summary>
        /// The nine anchors are in row-major order: the row is value / 3 and the column is value %
        /// 3, so MiddleCenter, 4, gives row 1, column 1.
        /// </summary>
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    public enum SORTINGC
    {
        /// <summary>
        /// SORTINGC and TARGETSORTINGC both have Linear and Reversed, at 3 and 4 here but at 1 and
        /// 2 in TARGETSORTINGC.
        /// </summary>
        Scrambled,
        ScrambledLinear,
        Burst,
        Linear,
        Reversed,
        NearestNeighbor,
        NearestNeighborReversed,
        Custom,
    }

    public enum SOURCEC
    {
        State,
        Transform,
        WorldObject,
        SkinnedWorldObject,
        Script,
        Paint,
        Projection,
    }

    public enum SOURCESCATTERSPACEC
    {
        Local,
        Global,
    }

    public enum TARGETSORTINGC
    {
        Scrambled,
        Linear,
        Reversed,
    }

    public enum TRANSITIONTYPEC
    {
        Linear,
        EaseIn,
        EaseOut,
    }

    public enum TURBULENCETYPE
    {
        /// <summary>
        /// None is 0, so turbulence left unset reads as none.
        /// </summary>
        None,
        Simplex,
        Perlin,
    }

    public enum VELOCITYBENDINGTYPEC
    {
        SourcePosition,
        ParticleDeltaPosition,
    }
}
