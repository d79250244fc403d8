/*
 * Identifies a print template by id, target and name, with optional active and inactive dates.
 * Instances come only from CreateNew, which leaves the id empty so IsNew is true, or from
 * CreateExisting, because the constructor is private.
 */
using System;

namespace BEHRxGenerator.Templates
{
  public class TemplateEntry
  {
    public string Id { get; private set; }
    public Target Target { get; private set; }
    public string Name { get; private set; }
    public DateTime? ActiveOn { get; set; }
    public DateTime? InactiveOn { get; set; }

    public bool IsNew => string.IsNullOrEmpty(Id);

    public static TemplateEntry CreateNew(Target target, string name)
    {
      return new TemplateEntry{ Target = target, Name = name };
    }

    public static TemplateEntry CreateExisting(string id, Target target, string name)
    {
      return new TemplateEntry {Id = id, Target = target, Name = name};
    }

    private TemplateEntry()
    {
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as TemplateEntry);
    }

    public bool Equals(TemplateEntry entry)
    {
      if (entry == null) return false;

      // Equality compares only id and name, so two entries differing only in target or dates are
      // equal.
      return entry.Id == Id && entry.Name == Name;
    }

    public override int GetHashCode()
    {
      var hashCode = 0;
      // The hash XORs the id and name hashes, skipping null or empty ones, so entries that are
      // equal hash alike.
      if (!string.IsNullOrEmpty(Id)) hashCode ^= Id.GetHashCode();
      if (!string.IsNullOrEmpty(Name)) hashCode ^= Name.GetHashCode();

      return hashCode;
    }
  }
}
