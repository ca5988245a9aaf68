/*
 * Display metadata for a parameter or parameter type: editable names, description, prompt and
 * group, icon location given by assembly, type and resource name, the resource type used for
 * localisation, and hints for field and filter generation and ordering.
 */
using System;
using System.IO;
using System.Reflection;

namespace GalriVo.Base.Parameters
{
    public interface ILocalisableDescription
    {
        string ShortName { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string Prompt { get; set; }
        string GroupName { get; set; }

        Assembly IconResourceAssembly { get; set; }
        Type IconResourceAssemblyType { get; set; }
        string IconResourceName { get; set; }

        Type ResourceType { get; set; }

        bool AutoGenerateField { get; set; }
        bool AutoGenerateFilter { get; set; }
        int Order { get; set; }

        string GetShortName();
        string GetName();
        string GetDescription();
        string GetPrompt();
        string GetGroupName();
        Stream GetIcon();

        bool? GetAutoGenerateField();
        bool? GetAutoGenerateFilter();
        int? GetOrder();

        /// <summary>
        /// These read-only properties are the localised counterparts of the editable text fields
        /// above.
        /// </summary>
        string LocalisedShortName { get; }
        string LocalisedName { get; }
        string LocalisedDescription { get; }
        string LocalisedPrompt { get; }
        string LocalisedGroupName { get; }
    }
}
