/*
 * Declares the information shown for an item; the icon pairs an Assembly with a resource name
 * string.
 */
using System;
using System.Reflection;

namespace GalriVo.Base.UI
{
	public interface IInformationsProvider
	{
		Tuple<Assembly,String> InformationIcon { get; }
		String InformationTitle { get; }
		String InformationDescription { get; }
		String InformationVoiceCommand { get; }
	}
}
