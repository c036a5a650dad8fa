/*
 * Keeps the license and legal notice as an ordered list of typed blocks (heading, paragraph,
 * bullet, footnote), plus a title and subtitle, and can flatten that list into one plain-text
 * string. The installer window walks the same Blocks list to build styled controls, while
 * FullLegalText prints them with dash rules and indentation, so both views always show the same
 * wording in the same order. Each Heading opens a section, and the blocks after it belong to that
 * section until the next Heading.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace DriverDiscovery;

/// <summary>
/// Software license and legal notice, as structured blocks and as plain text.
/// </summary>
public static class LegalNotice
{
    /// <summary>
    /// Heads both the plain-text output and the installer's Legal page.
    /// </summary>
    public static string Title => "DriverDiscovery - License & Legal Notice";
    public static string Subtitle => "Please read before installing or using this software.";

    /// <summary>
    /// Built once when the type is first used; list order is reading order in both renderers, so
    /// inserting a block anywhere moves it in the installer and the plain text alike.
    /// </summary>
    public static IReadOnlyList<LegalBlock> Blocks { get; } = new List<LegalBlock>
    {
        new(LegalBlockKind.Heading, "SOFTWARE LICENSE AGREEMENT"),
        new(LegalBlockKind.Para,    "DriverDiscovery is licensed, not sold. By installing or using " +
                                    "DriverDiscovery you agree to the terms below. If you do not agree, " +
                                    "do not install or use the software."),

        new(LegalBlockKind.Heading, "GRANT OF LICENSE"),
        new(LegalBlockKind.Para,    "EvdaLin Inc. grants you a non-exclusive, non-transferable license " +
                                    "to install and use one copy of DriverDiscovery on machines you own or " +
                                    "control, subject to the activation limits of your license tier."),

        new(LegalBlockKind.Heading, "RESTRICTIONS"),
        new(LegalBlockKind.Para,    "You may not:"),
        new(LegalBlockKind.Bullet,  "Reverse-engineer, decompile, disassemble, or attempt to derive " +
                                    "the source code of this software (except to the extent expressly " +
                                    "permitted by applicable law)."),
        new(LegalBlockKind.Bullet,  "Sublicense, rent, lease, or transfer the software or any license key."),
        new(LegalBlockKind.Bullet,  "Remove or alter any proprietary notices or labels."),
        new(LegalBlockKind.Bullet,  "Use the software for unlawful purposes or to facilitate unlawful acts."),

        new(LegalBlockKind.Heading, "TRIAL LICENSE"),
        new(LegalBlockKind.Para,    "A 7-day trial license is granted upon registration. The trial provides " +
                                    "full functionality and expires automatically. One trial per machine."),

        new(LegalBlockKind.Heading, "WARRANTY DISCLAIMER"),
        new(LegalBlockKind.Para,    "THIS SOFTWARE IS PROVIDED \"AS IS\" WITHOUT WARRANTY OF ANY KIND, " +
                                    "EXPRESS OR IMPLIED. EVDALIN INC. DISCLAIMS ALL WARRANTIES INCLUDING " +
                                    "FITNESS FOR A PARTICULAR PURPOSE AND NON-INFRINGEMENT."),

        new(LegalBlockKind.Heading, "LIMITATION OF LIABILITY"),
        new(LegalBlockKind.Para,    "IN NO EVENT SHALL EVDALIN INC. BE LIABLE FOR ANY INDIRECT, " +
                                    "INCIDENTAL, SPECIAL OR CONSEQUENTIAL DAMAGES ARISING OUT OF THE USE OR " +
                                    "INABILITY TO USE THIS SOFTWARE, EVEN IF ADVISED OF THE POSSIBILITY OF " +
                                    "SUCH DAMAGE."),

        new(LegalBlockKind.Heading, "GOVERNING LAW"),
        new(LegalBlockKind.Para,    "This agreement is governed by the laws of the jurisdiction in which " +
                                    "EvdaLin Inc. is incorporated, without regard to conflict-of-law " +
                                    "principles."),

        new(LegalBlockKind.Heading, "THIRD-PARTY NOTICES"),
        new(LegalBlockKind.Para,    "This product does not bundle third-party libraries with separate " +
                                    "license terms beyond the .NET runtime (MIT License) and Windows SDK " +
                                    "headers (Microsoft terms)."),
        new(LegalBlockKind.Footnote, "See https://evdalin.example/legal for the full attribution list."),

        new(LegalBlockKind.Heading, "CONTACT"),
        new(LegalBlockKind.Para,    "EvdaLin Inc."),
        new(LegalBlockKind.Footnote, "https://evdalin.example  |  support@evdalin.example"),
    };

    /// <summary>
    /// Full legal text as a single string (for displaying in a scrollable text block).
    /// </summary>
    public static string FullLegalText
    {
        // Rebuilds the whole string on every access; nothing is cached.
        get
        {
            var sb = new StringBuilder();
            sb.AppendLine(Title);
            // A 52-dash rule under the title; section headings get a shorter 40-dash rule.
            sb.AppendLine(new string('-', 52));
            sb.AppendLine();
            foreach (var block in Blocks)
            {
                switch (block.Kind)
                {
                    case LegalBlockKind.Heading:
                        // The blank line separates each section from the one before; together with
                        // the blank line after the title rule, the first heading ends up with two
                        // blank lines above it.
                        sb.AppendLine();
                        sb.AppendLine(block.Text);
                        sb.AppendLine(new string('-', 40));
                        break;
                    case LegalBlockKind.Bullet:
                        // Bullets are indented two spaces with a bullet glyph, and footnotes four
                        // spaces with no glyph, so footnotes read as asides under the paragraph
                        // before them.
                        sb.AppendLine($"  • {block.Text}");
                        break;
                    case LegalBlockKind.Footnote:
                        sb.AppendLine($"    {block.Text}");
                        break;
                    // Para, and any kind not listed above, is printed flush left with no
                    // decoration.
                    default:
                        sb.AppendLine(block.Text);
                        break;
                }
            }
            // TrimEnd drops the newline left by the last AppendLine, so the text ends on the final
            // block's own characters.
            return sb.ToString().TrimEnd();
        }
    }
}

/// <summary>
/// Kind alone decides layout; a value added here without a matching case falls to the paragraph
/// branch in both this file's switch and the installer's.
/// </summary>
public enum LegalBlockKind { Heading, Para, Bullet, Footnote }
/// <summary>
/// Being a record, two blocks with the same kind and text compare equal.
/// </summary>
public sealed record LegalBlock(LegalBlockKind Kind, string Text);
