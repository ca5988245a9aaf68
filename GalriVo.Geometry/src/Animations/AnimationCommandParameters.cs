using GalriVo.Base.Commands;
using GalriVo.Geometry.Properties;
using GalriVo.Base;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// AnimationCommandParameters class.
	/// </summary>
	public class AnimationCommandParameters : CommandParameters
	{
		private Animation animation;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationCommandParameters"/> class.
		/// </summary>
		public AnimationCommandParameters() : base()
		{
			animation = null;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnimationCommandParameters"/> class.
		/// </summary>
		/// <param name="inAnimation">The in animation.</param>
		public AnimationCommandParameters(Animation inAnimation) : base(inAnimation)
		{
			animation = inAnimation;
		}

		/// <summary>
		/// Fills the parameter.
		/// </summary>
		/// <param name="inParameter"></param>
		public override bool FillParameter(object inParameter)
		{
			// An argument that is not an Animation sets the field to null. The base still runs
			// with the original argument.
			animation = inParameter as Animation;
			return base.FillParameter(inParameter);
		}

		/// <summary>
		/// Gets or sets the animation.
		/// </summary>
		/// <value>
		/// The animation.
		/// </value>
		public Animation Animation
		{
			get { return animation; }
			set { animation = value; }
		}
	}
}
