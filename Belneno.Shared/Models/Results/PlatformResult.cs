/*
 * Data shapes for a media platform's profile. PlatformBasics extends MediaBase with pictures,
 * audit figures, related media lists, the media record, full and filtered spending and interest
 * items, and two texts. PlatformContact ties a Person, Situation, TaskItem and two Address values
 * to flat contact strings. Validity and update stamps are kept as strings rather than dates
 * throughout. Category refers to itself through ChildCategories, so it forms a tree of any depth.
 */
using System;
using System.Collections.Generic;

namespace Belneno.Shared.Models.Results;

/// <summary>
/// Inherits the MediaBase members, and PrintBasicsResult builds on this type.
/// </summary>
public class PlatformBasics : MediaBase
{
    public Picture CoverPicture { get; set; }
    public Picture LogotypePicture { get; set; }
    public Audit Audit { get; set; }
    /// <summary>
    /// Each of these four arrays holds only MediaView id/name pairs, so related media come without
    /// type or picture detail.
    /// </summary>
    public MediaView[] InPackages { get; set; }
    public MediaView[] InMediaHouses { get; set; }
    public MediaView[] MediasInPackage { get; set; }
    public MediaView[] MediaHouseSiblings { get; set; }
    public Media Media { get; set; }
    public SesameItem[] SesameSpending { get; set; }
    public SesameItem[] SesameInterests { get; set; }
    /// <summary>
    /// The filtered arrays use the same SesameItem shape as the full ones, so a consumer chooses
    /// between them by property, not by type.
    /// </summary>
    public SesameItem[] FilteredSesameSpending { get; set; }
    public SesameItem[] FilteredSesameInterests { get; set; }
    /// <summary>
    /// Both texts share the MediaText shape; what kind of text each one is comes from its TextType.
    /// </summary>
    public MediaText TargetMediaText { get; set; }
    public MediaText KindMediaText { get; set; }

    public bool IsGoldStandard { get; set; }
}

/// <summary>
/// Contact entry for a platform. SituationName and TaskName are flat strings kept alongside the
/// Situation and Task objects.
/// </summary>
public class PlatformContact
{
    public int Id { get; set; }
    public Person Person { get; set; }
    public Situation Situation { get; set; }
    public string SituationName { get; set; }
    public TaskItem Task { get; set; }
    public string TaskName { get; set; }
    /// <summary>
    /// With a private setter, this and VisitingAddress can be set only from inside this class or
    /// through reflection; virtual lets a derived type override them.
    /// </summary>
    public virtual Address Address { get; private set; }
    public string Phone { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
    public string City { get; set; }
    public string PostalCode { get; set; }
    public string Text { get; set; }
    public string Ftp { get; set; }
    public string Label { get; set; }
    /// <summary>
    /// Holds an Address object, while Address itself also has a string VisitingAddress.
    /// </summary>
    public virtual Address VisitingAddress { get; private set; }
    public string Fax { get; set; }
    /// <summary>
    /// Public is a string here, not a bool, as it is on Person and Address.
    /// </summary>
    public string Public { get; set; }
    /// <summary>
    /// RowId is kept separate from Id, as in Person and Address.
    /// </summary>
    public int RowId { get; set; }
    /// <summary>
    /// The validity bounds are strings and must be parsed before they can be compared as dates.
    /// </summary>
    public string ValidFrom { get; set; }
    public string ValidTo { get; set; }
}

/// <summary>
/// Lookup entry with a code and name; Mandatory and Updated are strings and UpdatedBy is an int.
/// </summary>
public class TaskItem
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Mandatory { get; set; }
    public string Updated { get; set; }
    public int UpdatedBy { get; set; }
}

/// <summary>
/// Same code/name lookup shape as TaskItem, without Mandatory.
/// </summary>
public class Situation
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Updated { get; set; }
    public int UpdatedBy { get; set; }
}

/// <summary>
/// Person record; the nullable ints CompanyId, PictureId and PostId may each be absent.
/// </summary>
public class Person
{
    public int RowId { get; set; }
    public int Id { get; set; }
    public int? CompanyId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Title { get; set; }
    public string Phone { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
    public int? PictureId { get; set; }
    public string ValidFrom { get; set; }
    public string ValidTo { get; set; }
    public string Public { get; set; }
    public string Updated { get; set; }
    public int UpdatedBy { get; set; }
    public int? PostId { get; set; }
    /// <summary>
    /// IsPublished is a bool while Public is a string; the two are separate fields.
    /// </summary>
    public bool IsPublished { get; set; }
}

/// <summary>
/// Zip code and city each come as both a nullable id and a text value; country comes only as a
/// nullable id.
/// </summary>
public class Address
{
    public int RowId { get; set; }
    public int Id { get; set; }
    public int? CompanyId { get; set; }
    public string TmpMediaCode { get; set; }
    public string Attention { get; set; }
    public string Department { get; set; }
    public string Street { get; set; }
    public int? ZipCodeId { get; set; }
    public string ZipCode { get; set; }
    public int? CityId { get; set; }
    public string City { get; set; }
    public int? CountryId { get; set; }
    public string ValidFrom { get; set; }
    public string ValidTo { get; set; }
    /// <summary>
    /// A string here, unlike PlatformContact.VisitingAddress, which is an Address object.
    /// </summary>
    public string VisitingAddress { get; set; }
    public string Updated { get; set; }
    public int UpdatedBy { get; set; }
    public string Public { get; set; }
    public int? PostId { get; set; }
    public bool IsPublished { get; set; }
}

/// <summary>
/// Text paired with a TextType holding a code and a name.
/// </summary>
public class MediaText
{
    public string Text { get; set; }
    public TextType TextType { get; set; }
}

public class TextType
{
    public string Code { get; set; }
    public string Name { get; set; }
}

/// <summary>
/// Category tree node. IsSelected is nullable, so it has three states: true, false or null.
/// </summary>
public class Category
{
    public string Name { get; set; }
    public bool? IsSelected { get; set; }
    public Category[] ChildCategories { get; set; }
}

/// <summary>
/// Media record; Founded is a string, not a number or a date.
/// </summary>
public class Media
{
    public string Code { get; set; }
    public string Founded { get; set; }
    public string HomePage { get; set; }
    public int Id { get; set; }
    public int MediaTypeId { get; set; }
    public string Name { get; set; }
}

/// <summary>
/// Index and Value are both single-precision floats stored alongside a name.
/// </summary>
public class SesameItem
{
    public string Name { get; set; }
    public float Index { get; set; }
    public float Value { get; set; }
}

/// <summary>
/// Picture metadata with integer dimensions and length, plus the MediaId it belongs to.
/// </summary>
public class Picture
{
    public string ContentType { get; set; }
    public string Extension { get; set; }
    public string FileName { get; set; }
    public int Height { get; set; }
    public int Id { get; set; }
    public int MediaId { get; set; }
    public int Length { get; set; }
    public int Width { get; set; }
}

/// <summary>
/// Audit figures for a municipality name; each list holds string pairs in Item1/Item2 form.
/// </summary>
public class Audit
{
    public string MunicipalityName { get; set; }
    public IList<AuditCirculation> Circulations { get; set; }
    public IList<AuditCoverage> Coverage { get; set; }
    public IList<AuditReach> Reach { get; set; }
}

/// <summary>
/// The three audit entry classes are identical string pairs kept as separate types.
/// </summary>
public class AuditCirculation
{
    public string Item1 { get; set; }
    public string Item2 { get; set; }
}

public class AuditCoverage
{
    public string Item1 { get; set; }
    public string Item2 { get; set; }
}

public class AuditReach
{
    public string Item1 { get; set; }
    public string Item2 { get; set; }
}

public class MediaView
{
    public int Id { get; set; }
    public string Name { get; set; }
}
