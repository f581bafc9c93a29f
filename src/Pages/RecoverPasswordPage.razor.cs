/*
 * Holds the password recovery page's state: an annotated email field, form errors from the parent,
 * and shared and page localizers.
 */
using GraphQL;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace calsalia.com.client.Pages;

[Page(PageType.RecoverPassword)]
public partial class RecoverPasswordPage : BaseComponent
{
    [CascadingParameter]
    public App? App { get; set; }
    /// <summary>
    /// A null or empty value fails Required, and a non-empty value must also pass the email format
    /// check.
    /// </summary>
    [EmailAddress]
    [Required]
    public string? Email { get; set; }
    [Parameter]
    public FormErrors Model { get; set; } = null!;
    
    [Inject]
    private IStringLocalizer<CommonResources> CommonLoc { get; set; } = null!;
    [Inject]
    private IStringLocalizer<RecoverPasswordPageResources> Loc { get; set; } = null!;
}
