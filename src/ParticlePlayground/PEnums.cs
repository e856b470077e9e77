/*
 * Declares the option sets a particle system setup chooses from: event broadcast, inheritance and
 * trigger kinds, collision, color, sorting, manipulator, transition and turbulence modes, and
 * threading choices. It also declares a callback type for particle events. Every enum here uses
 * implicit values that start at 0 and follow declaration order.
 */
using UnityEngine;


// Event
namespace ParticlePlayground
{
	public enum EVENTBROADCASTC { Target, EventListeners, Both };
	
	public enum EVENTINHERITANCEC {User, Particle, Source};
	
	public enum EVENTTYPEC {Birth, Death, Collision, Time};
}


// Main
namespace ParticlePlayground
{
	public enum COLLISIONTYPEC {Physics3D, Physics2D};
	
	public enum COLORSOURCEC {Source, LifetimeColor, LifetimeColors};
	
	public enum OVERFLOWMODEC {SourceTransform, World, SourcePoint};

	public enum INDIVIDUALTRANSITIONTYPEC {Inherit, Linear, EaseIn, EaseOut}

	public enum LERPTYPEC {PositionColor, Position, Color};
	
	public enum MANIPULATORPROPERTYTRANSITIONC {None, Lerp, Linear};
	
	/// <summary>
	/// Values run from None at 0 to Turbulence at 14. A stored integer maps by position, so
	/// reordering or inserting members changes what saved values mean.
	/// </summary>
	public enum MANIPULATORPROPERTYTYPEC {None, Color, Velocity, AdditiveVelocity, Size, Target, Death, Attractor, Gravitational, Repellent, LifetimeColor, Vortex, MeshTarget, SkinnedMeshTarget, Turbulence};
	
	public enum MANIPULATORSHAPEC {Sphere, Box}
	
	public enum MANIPULATORTYPEC {None, Attractor, AttractorGravitational, Repellent, Property, Combined, Vortex}

	public enum ONDONE {Inactivate, Destroy}

	public enum PIXELMODEC {Bilinear, Pixel32}
	
	/// <summary>
	/// The nine anchors are laid out row by row, top row first. Value divided by three gives the
	/// row and the remainder gives the column; for example, MiddleRight is 5, which is row 1,
	/// column 2.
	/// </summary>
	public enum PLAYGROUNDORIGINC {TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight}
	
	public enum SOURCEC {State, Transform, WorldObject, SkinnedWorldObject, Script, Paint, Projection}
	
	public enum SORTINGC {Scrambled, ScrambledLinear, Burst, Linear, Reversed, NearestNeighbor, NearestNeighborReversed, Custom}
	
	public enum TARGETSORTINGC {Scrambled, Linear, Reversed}

	public enum TRANSITIONTYPEC {Linear, EaseIn, EaseOut}
	
	public enum TURBULENCETYPE { None, Simplex, Perlin }
	
	public enum VALUEMETHOD {Constant, RandomBetweenTwoValues}
	
	public enum VELOCITYBENDINGTYPEC {SourcePosition, ParticleDeltaPosition}
}


// Multithread
namespace ParticlePlayground
{
	public enum ThreadMethod { NoThreads, OnePerSystem, OneForAll, Automatic }
	
	public enum ThreadMethodComponent { InsideParticleCalculation, OnePerSystem, OneForAll }
	
	/// <summary>
	/// Inherit is 0, so a default-initialized field of this type holds Inherit.
	/// </summary>
	public enum ThreadMethodLocal { Inherit, NoThreads, OnePerSystem, OneForAll }
}


// Delegates
namespace ParticlePlayground
{
	public delegate void OnPlaygroundParticle(PlaygroundEventParticle particle);
}
