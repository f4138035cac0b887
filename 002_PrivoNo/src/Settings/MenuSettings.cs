using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace PrivoNo.Settings;

/// <summary>
/// Represents menu panels grouped by context (project / family editor).
/// Implements principles:
/// - IOCP: new contexts can be added via new collections without modifying existing consumers.
/// - Low coupling: external code depends on this small façade instead of the whole settings object.
/// - High cohesion: all menu‑related state resides here.
/// </summary>
public class MenuSettings
{
    /// <summary>
    /// Lists only grow; panels are never removed, and adding a panel twice makes it toggled twice
    /// per idle.
    /// </summary>
    private List<RibbonPanel> _inProjectPanels = new List<RibbonPanel>();
    private List<RibbonPanel> _inFamilyEditorPanels = new List<RibbonPanel>();

    /// <summary>
    /// Panels that should be visible only in Revit projects.
    /// </summary>
    public IReadOnlyList<RibbonPanel> InProjectPanels => _inProjectPanels.AsReadOnly();

    /// <summary>
    /// Panels that should be visible only in the Family Editor.
    /// </summary>
    public IReadOnlyList<RibbonPanel> InFamilyEditorPanels => _inFamilyEditorPanels.AsReadOnly();

    /// <summary>
    /// Adds a panel for project context.
    /// </summary>
    public void AddInProjectPanel(RibbonPanel panel)
    {
        _inProjectPanels.Add(panel);
    }

    /// <summary>
    /// Adds a panel for family editor context.
    /// </summary>
    public void AddInFamilyEditorPanel(RibbonPanel panel)
    {
        _inFamilyEditorPanels.Add(panel);
    }
}
