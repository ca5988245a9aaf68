/*
 * Representation item describing an application protocol by status, schema name and year, and
 * linking back to an ApplicationContext.
 */
namespace GalriVo.RW.Step.Items
{
    public class ApplicationProtocolDefinition :
        RepresentationItem
    {
        public string Status { get; set; }
        public string ApplicationInterpretedModelSchemaName { get; set; }
        public int ApplicationProtocolYear { get; set; }
        public ApplicationContext Application { get; set; }

        public ApplicationProtocolDefinition() : base()
        {
            Status = string.Empty;
            ApplicationInterpretedModelSchemaName = string.Empty;
            // The year defaults to 0 and is not range-checked here.
            ApplicationProtocolYear = 0;
            Application = null;
        }
    }
}
