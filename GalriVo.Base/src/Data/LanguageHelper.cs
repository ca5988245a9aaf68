using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the <see cref="LanguageHelper" />.
  /// </summary>
  public static class LanguageHelper
  {
    /// <summary>
    /// The GetLanguages.
    /// </summary>
    /// <returns>The <see cref="IEnumerable{Language}"/>.</returns>
    public static IEnumerable<Language> GetLanguages()
    {
      // Yields every value declared in Language, in the order Enum.GetValues returns them, lazily
      // on each enumeration.
      foreach (object value in Enum.GetValues(typeof(Language)))
      {
        yield return (Language)value;
      }
    }

    /// <summary>
    /// The GetDescription.
    /// </summary>
    /// <param name="inLanguage">The language<see cref="Language"/>.</param>
    /// <returns>The <see cref="string"/>.</returns>
    public static string GetDescription(this Language inLanguage)
    {
      // Any value other than En or De maps to "fr", including values not declared in the enum.
      switch (inLanguage)
      {
        case Language.En:
          return "en";
        case Language.De:
          return "de";
        default:
          return "fr";
      }
    }

    /// <summary>
    /// The TryGetLanguageFromDescription.
    /// </summary>
    /// <param name="inDescription">The inDescription<see cref="string"/>.</param>
    /// <param name="outLanguage">The outLanguage<see cref="Language"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    [SuppressMessage("Sonar", "S1751:Loops with at most one iteration should be refactored", Justification = "<En attente>")]
    public static bool TryGetLanguageFromDescription(this string inDescription, out Language outLanguage)
    {
      // outLanguage is always assigned, and is Fr whenever the method returns false.
      outLanguage = Language.Fr;

      // A null or empty description is rejected before the switch.
      if (string.IsNullOrEmpty(inDescription))
      {
        return false;
      }

      // Matching is exact and case sensitive, so "EN" or " en" is not recognised and returns
      // false.
      switch (inDescription)
      {
        case "en":
          outLanguage = Language.En;
          return true;
        case "de":
          outLanguage = Language.De;
          return true;
        case "fr":
          outLanguage = Language.Fr;
          return true;
        default:
          return false;
      }
    }
  }
}
