/*
 * Exception wrapping validation results, whose Message is composed from a resource prefix and
 * every result's message.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GalriVo.Base.Parameters.Validation
{
  public class ValidationResultsException : Exception
  {
    public readonly IEnumerable<ValidationResult> ValidationResults;

    /// <summary>
    /// Rebuilt on every read by re-enumerating ValidationResults: results "A" and "B" give the
    /// prefix followed by " : A ; B ; ", with a trailing separator.
    /// </summary>
    public override string Message
    {
      get
      {
        var sBuilder = new StringBuilder();
        sBuilder.Append(Properties.Resources.ValidationRule_Exception_Message);
        sBuilder.Append(" : ");

        foreach (var current in ValidationResults)
        {
          sBuilder.Append(current.Message);
          sBuilder.Append(" ; ");
        }

        return sBuilder.ToString();
      }
    }

    public ValidationResultsException(IEnumerable<ValidationResult> inValidationResults)
    {
      ValidationResults = inValidationResults;
    }

    /// <summary>
    /// The empty base message is never shown, because Message is overridden.
    /// </summary>
    public ValidationResultsException(IEnumerable<ValidationResult> inValidationResults, Exception innerException)
      : base(string.Empty, innerException)
    {
      ValidationResults = inValidationResults;
    }
  }
}
