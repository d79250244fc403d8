/*
 * Drives the template editor. The dialog reports each user action to this presenter, which keeps
 * the chosen type, the entry and the template last shown, and answers by calling the repository
 * and telling the dialog what to show. The constructor fills the dialog's lists and registers
 * itself, and Execute then shows the dialog. New does nothing until a type is chosen, and Save
 * does nothing until a template is selected or created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Serialization;

namespace BEHRxGenerator.Templates
{
    public interface ITemplateEditorDialogObserver
    {
        void TemplateTypeSelected(TemplateType type);
        void TemplateSelected(TemplateEntry entry);
        void NewActivated(string name);
        void SaveActivated();
        void PreviewActivated();
        void CloseActivated();
    }

    public interface ITemplateEditorDialog
    {
        void SetObserver(ITemplateEditorDialogObserver observer);
        void SetTemplateTypes(IEnumerable<TemplateType> types);
        void SetFieldIds(IEnumerable<string> fieldIds);
        void SetTemplates(IEnumerable<TemplateEntry> entries);
        void ShowTemplate(TemplateEntry entry, Template template);
        /// <summary>The template as edited, or null (after saying why) when a value is not valid.</summary>
        Template ReadTemplate();
        /// <summary>Sets the entry's active and inactive dates as edited; false when a date is not valid.</summary>
        bool ReadDates(TemplateEntry entry);
        void Run();
        void Close();
    }

    /// <summary>Edits the templates of each type: pick or create one, change it, preview it, save it.</summary>
    internal class TemplateEditorPresenter : ITemplateEditorDialogObserver
    {
        private readonly ITemplateEditorDialog _dlg;
        private readonly ISerializer<Template> _serializer;
        private readonly ITemplateRepository _templateRepo;
        private readonly IPreviewer _previewer;
        private TemplateType _type;
        private TemplateEntry _entry;
        private Template _template;

        public TemplateEditorPresenter(ITemplateEditorDialog dialog, IFieldRepository fieldRepository, ISerializer<Template> serializer,
            IMapper<Target, TemplateType> targetToTtMapper, ITemplateRepository templateRepository, IPreviewer previewer)
        {
            _dlg = dialog;
            _serializer = serializer;
            _templateRepo = templateRepository;
            _previewer = previewer;

            // One template type per Target value, in enum order.
            _dlg.SetTemplateTypes(Enum.GetValues(typeof(Target)).Cast<Target>().Select(targetToTtMapper.Map));
            _dlg.SetFieldIds(fieldRepository.GetAll().Select(f => f.FieldId));
            _dlg.SetObserver(this);
        }

        public void Execute()
        {
            _dlg.Run();
        }

        public void TemplateTypeSelected(TemplateType type)
        {
            _type = type;
            _entry = null;
            // Choosing a type drops the current entry, so Save does nothing until a template is
            // picked or New is used.
            _template = new Template();
            _dlg.SetTemplates(_templateRepo.GetAll(type.Target));
            _dlg.ShowTemplate(null, _template);
        }

        public void TemplateSelected(TemplateEntry entry)
        {
            _entry = entry;
            // An entry with no stored text gives null, which becomes an empty template.
            _template = _templateRepo.Get(entry) ?? new Template();
            _dlg.ShowTemplate(_entry, _template);
        }

        /// <summary>A new template starts as a copy of the one shown.</summary>
        public void NewActivated(string name)
        {
            if (_type == null || string.IsNullOrEmpty(name)) return;

            _entry = TemplateEntry.CreateNew(_type.Target, name);
            // Serializing and deserializing gives a deep copy, so the new template shares no field
            // objects with the one shown. It starts from the edited values, or from the last shown
            // template (after ReadTemplate's message) when those are invalid.
            _template = _serializer.Deserialize(_serializer.Serialize(_dlg.ReadTemplate() ?? _template));
            _dlg.ShowTemplate(_entry, _template);
        }

        public void SaveActivated()
        {
            var template = _dlg.ReadTemplate();
            // ReadTemplate runs first and shows its message even when there is no entry. ReadDates
            // runs only for a valid template and writes the dates into _entry before the save.
            if (_entry == null || template == null || !_dlg.ReadDates(_entry)) return;

            // The entry Save returns replaces the one edited, so a new entry becomes an existing
            // one.
            _entry = _templateRepo.Save(_entry, template);
            _template = template;
            _dlg.SetTemplates(_templateRepo.GetAll(_type.Target));
            _dlg.ShowTemplate(_entry, _template);
        }

        public void PreviewActivated()
        {
            var template = _dlg.ReadTemplate();
            // Previews the edited values without saving them.
            if (template != null) _previewer.Preview(template);
        }

        public void CloseActivated()
        {
            _dlg.Close();
        }
    }
}
