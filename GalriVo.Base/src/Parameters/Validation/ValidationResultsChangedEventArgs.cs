/*
 * Event data carrying the list of validation results that changed.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Parameters.Validation
{
  public class ValidationResultsChangedEventArgs : EventArgs
  {
    public readonly List<ValidationResult> Results;

    public ValidationResultsChangedEventArgs(List<ValidationResult> inResults)
    {
      // Keeps the caller's list itself, so later changes to that list show in Results.
      Results = inResults;
    }
  }
}
