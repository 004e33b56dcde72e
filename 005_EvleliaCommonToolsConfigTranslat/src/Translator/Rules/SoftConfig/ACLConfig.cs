/*
 * Holds numbered conversion rules. Each rule takes one source command line, a source regular
 * expression and a target template, and returns a TranslatorResult. A rule compiles the pattern
 * and tests it against the command. If there is no match, or a capture it needs is empty, it
 * returns the input unchanged on both sides. Otherwise it copies chosen capture groups into the
 * numbered placeholders {1}, {2} and so on of the template, sometimes after shifting a captured
 * list number by a fixed offset. The filled template then replaces the matched text through
 * Regex.Replace. The rules that shift by 3499 also mark the source text by putting a newline after
 * the matched part. Rules keep no state between calls.
 */
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Service;
using Evlelia.CommonTools.ConfigTranslationTool.Translator.Utils;
using log4net;
using System.Text.RegularExpressions;

namespace Evlelia.CommonTools.ConfigTranslationTool.Translator.Rules.SoftConfig
{
  /// <summary>
  /// Every public rule has the same shape, (command, source pattern, target template) returning
  /// TranslatorResult, and the first constructor argument tells whether the rule applied.
  /// ACLTranslate36 to 49, 55, 64 and 72 pass their arguments straight to the inherited replace
  /// helper. Every other rule does its own matching and template filling as described for
  /// ACLTranslate1.
  /// </summary>
  internal class ACLConfig : RuleService
  {
    /// <summary>
    /// A single log4net logger for the type, shared by all instances because the field is static
    /// and readonly.
    /// </summary>
    private static readonly ILog Lgr = LogManager.GetLogger(typeof(ACLConfig));

    /// <summary>
    /// Reads group 1 as a list number and group 2 as a value, and writes them to {1} and {2}.
    /// Worked example: if group 1 captures "10" and group 2 captures "x", then {1} becomes "3509"
    /// and {2} becomes "x". Group 1 is parsed before group 2 is checked, so text in group 1 that
    /// int.Parse cannot read throws even when group 2 is empty.
    /// </summary>
    public TranslatorResult ACLTranslate1(string cmd_Proto, string cisco, string h3c)
    {
      // The pattern arrives as text and is built again on every call, so nothing is cached between
      // rules or between calls.
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      // IsMatch searches the command again with the same pattern, so it gives the same answer as
      // matche. On a miss, the unchanged command is returned in both text slots and the first
      // argument is false.
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Shifts the captured list number by 3499: "1" becomes 3500 and "99" becomes 3598. int.Parse
      // accepts only an optional sign, digits and surrounding white space, so the pattern must
      // make group 1 capture just the number.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      // Group.ToString gives the group's Value, which is never null. A group that took no part in
      // the match, or a group number beyond those the pattern defines, yields an empty string, and
      // this check turns that into a failed result.
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Placeholders are filled with String.Replace, which swaps every literal occurrence. {1} is
      // filled first, so if a captured value itself contains "{2}", the next line rewrites that
      // text too.
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // The filled template is used as a .NET replacement pattern, so $-sequences such as $1 in it
      // are expanded against each match. Every match in the command is replaced, each with the
      // values taken from the first match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Rebuilds the source text with a newline after the matched part. String.Replace changes
      // every copy of that text in the command. It also throws on an empty search string, so the
      // pattern must match at least one character.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      // The success result carries the newline-marked source and the converted text.
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Follows the ACLTranslate1 flow, but the value comes from group 3 and group 2 is never read.
    /// Example: captures "5", "y", "z" give {1} = "3504" and {2} = "z". If the pattern has fewer
    /// than three groups, group 3 reads as empty and the rule fails.
    /// </summary>
    public TranslatorResult ACLTranslate2(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // The 3499 offset is applied exactly as in ACLTranslate1. A group 1 that is missing or empty
      // makes int.Parse throw rather than produce a failed result.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group3 = matche.Groups[3].ToString();
      if (group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group3);
      // Only the first match supplies the values, but Regex.Replace rewrites every match found in
      // the command.
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The newline marker follows the full match text, group 0, not just the group 3 value.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same steps and groups as ACLTranslate1: group 1 holds the number shifted by 3499, and group
    /// 2 is required and copied into {2}. Example: "2" and "abc" become {1} = "3501" and {2} =
    /// "abc".
    /// </summary>
    public TranslatorResult ACLTranslate3(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // The number must be no greater than int.MaxValue minus 3499. Past that the addition
      // overflows silently in the default unchecked context.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      // An empty group 2 stops the rule before the template or the command is touched.
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Adds the newline marker only after a successful substitution. Failed calls return the
      // command exactly as it came in.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same group layout as ACLTranslate1, with group 1 shifted by 3499 into {1} and group 2 into
    /// {2}. For example "200" becomes "3699".
    /// </summary>
    public TranslatorResult ACLTranslate4(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Parsing happens before the group 2 check, so the order of these steps decides which fault
      // is seen first on bad input.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // The template may still contain placeholders the rule does not fill, such as {3}, and they
      // pass through Regex.Replace as literal text.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Number in group 1 shifted by 3499, value in group 2. Same checks and output shape as
    /// ACLTranslate1. Example: "15" becomes "3514".
    /// </summary>
    public TranslatorResult ACLTranslate5(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Leading zeros are accepted by int.Parse and dropped: "007" becomes 7, so {1} receives
      // "3506".
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // Text outside the match is carried over unchanged into the converted result.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same flow as ACLTranslate1: group 1 as a number plus 3499 into {1}, and the required group 2
    /// into {2}. Example: "30" becomes "3529".
    /// </summary>
    public TranslatorResult ACLTranslate6(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // A negative number such as "-1" also parses, and gives 3498.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // A match that appears more than once in the command is replaced at each place with the same
      // filled template.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies group 1 into {1} as plain text, with no number offset and no newline marker on the
    /// source. The source command is returned exactly as it came in.
    /// </summary>
    public TranslatorResult ACLTranslate7(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      // There is no separate IsMatch test here. On a miss, Match returns an unsuccessful match
      // whose group 1 is empty, so the empty check below serves as the no-match test as well.
      string group1 = regex.Match(cmd_Proto).Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // If the pattern did not match, this line is never reached, because the empty check has
      // already returned.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Shifts group 1 by 1500 instead of 3499 and fills only {1}. The source command is returned
    /// without the newline marker.
    /// </summary>
    public TranslatorResult ACLTranslate8(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Example: "100" becomes 1600 and "1" becomes 1501. No emptiness check precedes the parse,
      // so the pattern must ensure that group 1 always holds digits when it matches.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 1500;
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      // Every other part of the template, including any $-references, is resolved by Regex.Replace
      // against each match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Group 1 is shifted by 3499 into {1}, and groups 2 and 3 go to {2} and {3}. Both groups must
    /// be non-empty. Example: "7", "a", "b" give "3506", "a", "b".
    /// </summary>
    public TranslatorResult ACLTranslate9(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // One empty value is enough to reject the whole command. No partial template is produced.
      if (group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // The placeholders are filled in ascending order, so {3} is replaced after any "{3}" text
      // brought in by the earlier values.
      h3c = h3c.Replace("{3}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The source gets the same newline marker after the matched text as in ACLTranslate1.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same layout as ACLTranslate1: the number in group 1 shifted by 3499, and the required value
    /// in group 2. Example: "12" becomes "3511".
    /// </summary>
    public TranslatorResult ACLTranslate10(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // An empty group 1 is not checked here. It reaches int.Parse and throws, unlike an empty
      // group 2, which returns false.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      if (group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      // Values come only from the first match, while the replacement covers every match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Fills four placeholders: {1} is group 1 plus 3499, and {2} to {4} come from groups 2, 3 and
    /// 4, all of which must be non-empty. Example: "3", "p", "q", "r" give "3502", "p", "q", "r".
    /// </summary>
    public TranslatorResult ACLTranslate11(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // The three checks are joined with ||, so the first empty group ends the evaluation and
      // returns false.
      if (group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The newline goes after the whole match, so the marker position does not depend on which
      // groups were used.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Group 1 plus 3499 goes into {1}, and groups 2 and 3 go into {2} and {3}, both required.
    /// Example: "50", "u", "v" give "3549", "u", "v".
    /// </summary>
    public TranslatorResult ACLTranslate12(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // Groups beyond 3 are neither read nor checked, so optional parts of the pattern after group
      // 3 do not affect success.
      if (group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The marked source is built only on success; failed results return the command as received.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Like ACLTranslate11, but {4} comes from group 5 and group 4 is skipped. The pattern's
    /// numbering must put the wanted value in group 5. Example: "1", "a", "b", (ignored), "c" give
    /// "3500", "a", "b", "c".
    /// </summary>
    public TranslatorResult ACLTranslate13(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // Group 4 is not required, so it may be empty or missing without stopping the rule, as long
      // as group 5 holds text.
      string group5 = matche.Groups[5].ToString();
      if (group2 == "" || group3 == "" || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group5);
      // Any unfilled placeholder numbers in the template stay as they are in the output.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate11: {1} is group 1 plus 3499, and groups 2, 3 and 4 fill {2}, {3} and
    /// {4}, each required. Example: "9" becomes "3508".
    /// </summary>
    public TranslatorResult ACLTranslate14(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // Each required group must hold at least one character. Whitespace counts as content and
      // passes the check.
      if (group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Only the text of the first match is searched for and marked. Later matches are also marked
      // only if their text is identical.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same four-placeholder layout as ACLTranslate11, with group 1 shifted by 3499. Example: "40",
    /// "s", "t", "w" give "3539", "s", "t", "w".
    /// </summary>
    public TranslatorResult ACLTranslate15(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // int.Parse uses the current culture, but plain ASCII digits read the same in any culture.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      // The command is not changed in place. Strings are immutable, so Replace returns the
      // converted copy.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Like ACLTranslate13: groups 2, 3 and 5 fill {2}, {3} and {4}, group 4 is skipped, and group
    /// 1 plus 3499 fills {1}. Example: "6" becomes "3505".
    /// </summary>
    public TranslatorResult ACLTranslate16(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // Reading group 5 needs a pattern with at least five groups. With fewer, it reads as empty
      // and the rule fails.
      string group5 = matche.Groups[5].ToString();
      if (group2 == "" || group3 == "" || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The marker is added after the match text as a whole, regardless of the skipped group.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Groups 1 to 4 are used in order: the number in group 1 shifted by 3499, and three required
    /// values after it. Example: "20" becomes "3519".
    /// </summary>
    public TranslatorResult ACLTranslate17(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // All three value groups must be present. An empty group 1 is not tested here and surfaces
      // as an exception from int.Parse instead.
      if (group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The marked source goes back alongside the converted line as the second constructor
      // argument.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same group use as ACLTranslate17: {1} is group 1 plus 3499, and {2} to {4} come from groups
    /// 2 to 4. Example: "8", "m", "n", "o" give "3507", "m", "n", "o".
    /// </summary>
    public TranslatorResult ACLTranslate18(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // On failure, neither the template nor the command has been altered, because the checks run
      // before any substitution.
      if (group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // A newline is added to the source only when the rule succeeds.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Uses only group 1, shifted by 3499, and checks no other groups. Any further template content
    /// comes from literal text or from $-references resolved by Regex.Replace. Example: "25"
    /// becomes "3524".
    /// </summary>
    public TranslatorResult ACLTranslate19(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // With no empty check before it, a match must always put digits in group 1, or int.Parse
      // throws.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Unlike ACLTranslate71 and ACLTranslate8, this number-only rule does mark the source with a
      // newline.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Identical in steps to ACLTranslate19: group 1 plus 3499 goes into {1}, and the source is
    /// marked with a newline. Example: "100" becomes "3599".
    /// </summary>
    public TranslatorResult ACLTranslate20(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      // The whole match is replaced, so any text the pattern consumed but the template leaves out
      // is dropped from the result.
      string newValue = regex.Replace(cmd_Proto, h3c);
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies group 1 as text into {1}, with no offset, and returns the source without a newline
    /// marker.
    /// </summary>
    public TranslatorResult ACLTranslate21(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == null)
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // The captured text goes in verbatim, including any '$' it holds, which Regex.Replace will
      // then read as part of the replacement pattern.
      h3c = h3c.Replace("{1}", group1);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same steps as ACLTranslate21: group 1 text into {1}, no offset, no source marker.
    /// </summary>
    public TranslatorResult ACLTranslate22(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == null)
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // Replacement covers every match in the command, each built from the first match's group 1.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2 and 4 into {1}, {2} and {3}, with no number offset. Group 3 is skipped,
    /// and groups 2 and 4 must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate23(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      // Group 4 feeds {3}, so placeholder numbers and group numbers differ from this point on.
      string group4 = matche.Groups[4].ToString();
      if (group1 == null || group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      // No newline marker is added. The source command is returned unchanged with the converted
      // text.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 2 into {1} and {2}, with no offset. Group 2 must be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate24(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      // Group 2 carries the required value here. An empty one returns false before the template is
      // filled.
      if (group1 == null || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same group choice as ACLTranslate23: groups 1, 2 and 4 go to {1}, {2} and {3}, and group 3
    /// is skipped.
    /// </summary>
    public TranslatorResult ACLTranslate25(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Groups 2 and 4 must each hold text for the rule to apply.
      if (group1 == null || group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate24: groups 1 and 2 go into {1} and {2} as text, and the source is left
    /// unmarked.
    /// </summary>
    public TranslatorResult ACLTranslate26(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      if (group1 == null || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      // Text before and after the match in the command is kept in the converted line.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2 and 3 into {1}, {2} and {3}, with no offset. Groups 2 and 3 are required.
    /// </summary>
    public TranslatorResult ACLTranslate27(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // The checks run left to right and stop at the first empty value.
      if (group1 == null || group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Shifts group 1 by 3499 into {1}, and fills {2} to {4} from groups 2, 4 and 6. Groups 3 and 5
    /// are skipped. Example: "11", "a", (ignored), "b", (ignored), "c" give "3510", "a", "b", "c".
    /// </summary>
    public TranslatorResult ACLTranslate28(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Group 6 needs a pattern with at least six groups. With fewer, it reads as empty and the
      // rule returns false.
      string group6 = matche.Groups[6].ToString();
      if (group2 == "" || group4 == "" || group6 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      h3c = h3c.Replace("{4}", group6);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The newline follows the whole matched text, including the parts in the skipped groups.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same layout as ACLTranslate28: the number plus 3499, then groups 2, 4 and 6 as required
    /// values. Example: "60" becomes "3559".
    /// </summary>
    public TranslatorResult ACLTranslate29(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Groups 3 and 5 may be empty without affecting the result, since only groups 2, 4 and 6 are
      // checked.
      string group6 = matche.Groups[6].ToString();
      if (group2 == "" || group4 == "" || group6 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      h3c = h3c.Replace("{4}", group6);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Marking uses group 0, which always covers the full match whatever groups it contains.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Shifts group 1 by 3499 into {1}, and fills {2} to {4} from groups 2, 4 and 5. Group 3 is
    /// skipped. Example: "4" becomes "3503".
    /// </summary>
    public TranslatorResult ACLTranslate30(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Groups 4 and 5 are adjacent here, unlike the 2/4/6 spacing in ACLTranslate28.
      string group5 = matche.Groups[5].ToString();
      if (group2 == "" || group4 == "" || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      h3c = h3c.Replace("{4}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The source gets the same newline marker as in the other 3499-offset rules.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Shifts group 1 by 3499 into {1}, and fills {2} and {3} from groups 2 and 4, with group 3
    /// skipped. Example: "13", "x", (ignored), "y" give "3512", "x", "y".
    /// </summary>
    public TranslatorResult ACLTranslate31(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Both value groups must hold text. Group 3 is not consulted.
      if (group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // On success the source comes back with a newline after the matched text.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate31: groups 1 (plus 3499), 2 and 4 fill {1}, {2} and {3}. Example: "2"
    /// becomes "3501".
    /// </summary>
    public TranslatorResult ACLTranslate32(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // An empty or non-numeric group 1 throws before the value checks run.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // Every identical copy of the matched text in the command receives the newline.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same groups as ACLTranslate31, with the number shifted by 3499. Example: "150" becomes
    /// "3649".
    /// </summary>
    public TranslatorResult ACLTranslate33(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Group 3 may be empty, since the pattern's numbering puts the required values in groups 2
      // and 4.
      if (group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The newline marker is built from the first match only.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same groups as ACLTranslate31: the number plus 3499 in {1}, then groups 2 and 4 in {2} and
    /// {3}. Example: "5" becomes "3504".
    /// </summary>
    public TranslatorResult ACLTranslate34(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 3499;
      string group2 = matche.Groups[2].ToString();
      string group4 = matche.Groups[4].ToString();
      // Either required value being empty yields a false result with the command unchanged.
      if (group2 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      // The source is marked only after the converted text has been produced.
      cmd_Proto = cmd_Proto.Replace(matche.Groups[0].ToString(), matche.Groups[0].ToString() + "\n");
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies group 1 into {1} as text, with no offset, and requires it to be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate35(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // The value is already a string, so the ToString call returns it as is.
      h3c = h3c.Replace("{1}", group1.ToString());
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Hands the call straight to the inherited replace helper with the same three arguments. This
    /// rule reads no capture groups itself.
    /// </summary>
    public TranslatorResult ACLTranslate36(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Delegates fully to the inherited replace helper, so its result is whatever that helper
    /// returns.
    /// </summary>
    public TranslatorResult ACLTranslate37(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Forwards all three arguments unchanged to the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate38(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Uses the inherited replace helper for the whole conversion, with no local matching.
    /// </summary>
    public TranslatorResult ACLTranslate39(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Passes through to the inherited replace helper, so the rule's behaviour depends only on that
    /// helper.
    /// </summary>
    public TranslatorResult ACLTranslate40(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Delegates to the inherited replace helper, and no placeholders are filled here.
    /// </summary>
    public TranslatorResult ACLTranslate41(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Forwards the command, pattern and template to the inherited replace helper unchanged.
    /// </summary>
    public TranslatorResult ACLTranslate42(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Returns the inherited replace helper's result directly.
    /// </summary>
    public TranslatorResult ACLTranslate43(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Delegates the whole rule to the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate44(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Same delegation as ACLTranslate36: all work happens in the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate45(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Passes the three inputs straight to the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate46(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Relies entirely on the inherited replace helper, with no checks of its own.
    /// </summary>
    public TranslatorResult ACLTranslate47(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Forwards to the inherited replace helper without reading any groups.
    /// </summary>
    public TranslatorResult ACLTranslate48(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Delegates to the inherited replace helper with the original arguments.
    /// </summary>
    public TranslatorResult ACLTranslate49(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Like ACLTranslate7: there is no separate IsMatch call, and an empty group 1, including the
    /// one returned on a miss, gives a false result.
    /// </summary>
    public TranslatorResult ACLTranslate50(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      // On a miss, Match gives an unsuccessful match whose Groups[1] value is empty, which the
      // next check catches.
      string group1 = regex.Match(cmd_Proto).Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // Group 1 text goes into {1} unchanged, and no source marker is added.
      h3c = h3c.Replace("{1}", group1);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 3 into {1} and {2}, with no offset. Group 2 is skipped, and both copied
    /// groups must be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate51(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      // Group 3 supplies {2}, so the pattern's group numbering must place the value there.
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 3 and 4 into {1}, {2} and {3}, with group 2 skipped. All three must hold
    /// text.
    /// </summary>
    public TranslatorResult ACLTranslate52(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      // Any further groups in the pattern are neither read nor checked.
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate51: group 1 into {1} and group 3 into {2}, both required, with no
    /// offset.
    /// </summary>
    public TranslatorResult ACLTranslate53(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      // The source command is returned without a newline marker.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Requires a non-empty group 1 and copies it into {1}. There is no offset and no source
    /// marker.
    /// </summary>
    public TranslatorResult ACLTranslate54(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      // An empty group 1, such as an optional group that did not match, stops the rule.
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Delegates to the inherited replace helper, like ACLTranslate36.
    /// </summary>
    public TranslatorResult ACLTranslate55(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Copies group 1 text into {1} after checking that it is not empty.
    /// </summary>
    public TranslatorResult ACLTranslate56(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // Regex.Replace applies the filled template to every match in the command.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 2 into {1} and {2}. Both must be non-empty, and no offset is applied.
    /// </summary>
    public TranslatorResult ACLTranslate57(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      // Either empty value rejects the command unchanged.
      if (group1 == "" || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2 and 3 into {1}, {2} and {3}. All are required, and there is no number
    /// offset.
    /// </summary>
    public TranslatorResult ACLTranslate58(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      // The check list matches the groups read. Groups beyond 3 may be absent.
      if (group1 == "" || group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate58: three consecutive groups into three placeholders, each required.
    /// </summary>
    public TranslatorResult ACLTranslate59(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      // Unfilled placeholder numbers in the template remain as literal text.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 3 and 4 into {1}, {2} and {3}, with group 2 skipped. All three must hold
    /// text.
    /// </summary>
    public TranslatorResult ACLTranslate60(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // Group 2 is not checked, so it may be empty.
      if (group1 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      h3c = h3c.Replace("{3}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same group choice as ACLTranslate60: groups 1, 3 and 4 fill {1}, {2} and {3}.
    /// </summary>
    public TranslatorResult ACLTranslate61(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      h3c = h3c.Replace("{3}", group4);
      // The source is returned unmarked alongside the converted line.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate60: groups 1, 3 and 4 are required and copied, and group 2 is ignored.
    /// </summary>
    public TranslatorResult ACLTranslate62(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      h3c = h3c.Replace("{3}", group4);
      // Each match is replaced using the values from the first match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 3 into {1} and {2}, with group 2 skipped and both copied groups
    /// required.
    /// </summary>
    public TranslatorResult ACLTranslate63(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      // No offset and no newline marker are applied.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Delegates entirely to the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate64(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Requires group 1 and copies it into {1} as text.
    /// </summary>
    public TranslatorResult ACLTranslate65(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // A '$' inside the captured text would be read as part of the replacement pattern by
      // Regex.Replace.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate65: group 1 must be non-empty and fills {1}.
    /// </summary>
    public TranslatorResult ACLTranslate66(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // The whole match is swapped for the filled template.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 2 into {1} and {2}. Both are required.
    /// </summary>
    public TranslatorResult ACLTranslate67(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      if (group1 == "" || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      // Text outside the match passes through unchanged.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate67: groups 1 and 2 go into {1} and {2}, and both must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate68(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      if (group1 == "" || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      // No source marker is added, so the command comes back as it arrived.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2 and 3 into {1}, {2} and {3}. Each must be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate69(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      // {3} is filled last, after the earlier values have already been inserted.
      h3c = h3c.Replace("{3}", group3);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. All five are required.
    /// </summary>
    public TranslatorResult ACLTranslate70(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // The grouping in parentheses does not change the meaning: any empty value fails the rule.
      if (group1 == "" || group2 == "" || group3 == "" || (group4 == "" || group5 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      // Five literal replacements run in order, so a value that contains a later placeholder's
      // text is rewritten too.
      h3c = h3c.Replace("{5}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Shifts group 1 by 4496 into {1} and checks nothing else. Example: "4" becomes "4500" and
    /// "10" becomes "4506". The source is returned without a newline marker.
    /// </summary>
    public TranslatorResult ACLTranslate71(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      // No emptiness check precedes the parse, so the pattern must always capture digits in group
      // 1 when it matches.
      int aclNumber = int.Parse(matche.Groups[1].ToString()) + 4496;
      h3c = h3c.Replace("{1}", aclNumber.ToString());
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Delegates to the inherited replace helper.
    /// </summary>
    public TranslatorResult ACLTranslate72(string cmd_Proto, string cisco, string h3c)
    {
      return replace(cmd_Proto, cisco, h3c);
    }

    /// <summary>
    /// Requires group 1 and copies it into {1} as text, with no offset.
    /// </summary>
    public TranslatorResult ACLTranslate73(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      // The filled template replaces every match in the command.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 2 into {1} and {2}, both required.
    /// </summary>
    public TranslatorResult ACLTranslate74(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      if (group1 == "" || group2 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      // The source is not marked, and the converted text goes back as the third argument.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate70: groups 1 to 5 fill {1} to {5}, and every one must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate75(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // The first empty group stops the evaluation and the rule returns false.
      if (group1 == "" || group2 == "" || group3 == "" || (group4 == "" || group5 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate70: five consecutive groups into five placeholders, all required.
    /// </summary>
    public TranslatorResult ACLTranslate76(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // Groups beyond 5 are ignored, whether or not the pattern has them.
      if (group1 == "" || group2 == "" || group3 == "" || (group4 == "" || group5 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same five-group copy as ACLTranslate70, with no number offset.
    /// </summary>
    public TranslatorResult ACLTranslate77(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || group3 == "" || (group4 == "" || group5 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // Regex.Replace also expands any $-references left in the template against each match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 6 into {1} to {6}. All six must be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate78(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      // With six required groups, any optional part of the pattern that ends up empty rejects the
      // command.
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2 and 3 into {1}, {2} and {3}, each required.
    /// </summary>
    public TranslatorResult ACLTranslate79(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group2 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      // Values come from the first match, even if the command matches more than once.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 4 into {1} to {4}. All are required.
    /// </summary>
    public TranslatorResult ACLTranslate80(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // Each of the four values must contain at least one character.
      if (group1 == "" || group2 == "" || group3 == "" || group4 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 4 and then 6 and 7 into {1} to {6}. Group 5 is skipped, so {5} gets group
    /// 6 and {6} gets group 7.
    /// </summary>
    public TranslatorResult ACLTranslate81(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      // From here the placeholder number is one less than the group number.
      string group6 = matche.Groups[6].ToString();
      string group7 = matche.Groups[7].ToString();
      // Group 5 is not checked and may be empty.
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group6 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group6);
      h3c = h3c.Replace("{6}", group7);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. All five are required.
    /// </summary>
    public TranslatorResult ACLTranslate82(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // Any single empty group rejects the command unchanged.
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate78: six consecutive groups into six placeholders, all required.
    /// </summary>
    public TranslatorResult ACLTranslate83(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // No newline marker is applied to the source.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate81: groups 1 to 4, 6 and 7 fill {1} to {6}, and group 5 is ignored.
    /// </summary>
    public TranslatorResult ACLTranslate84(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group6 = matche.Groups[6].ToString();
      // Group 7 must exist in the pattern, or it reads as empty and the rule fails.
      string group7 = matche.Groups[7].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group6 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group6);
      h3c = h3c.Replace("{6}", group7);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}, each required.
    /// </summary>
    public TranslatorResult ACLTranslate85(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // The filled template replaces each match of the pattern in the command.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Six consecutive groups go into {1} to {6}. All six must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate86(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // Any placeholder beyond {6} in the template stays literal.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate81: group 5 is skipped, so groups 6 and 7 fill {5} and {6}.
    /// </summary>
    public TranslatorResult ACLTranslate87(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group6 = matche.Groups[6].ToString();
      string group7 = matche.Groups[7].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group6 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group6);
      h3c = h3c.Replace("{6}", group7);
      // The source command is returned without changes next to the converted line.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. All are required.
    /// </summary>
    public TranslatorResult ACLTranslate88(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // The checks cover exactly the groups that are read.
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate81: groups 1 to 4 go to {1} to {4}, groups 6 and 7 go to {5} and {6},
    /// and group 5 is skipped.
    /// </summary>
    public TranslatorResult ACLTranslate89(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group6 = matche.Groups[6].ToString();
      string group7 = matche.Groups[7].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group6 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group6);
      h3c = h3c.Replace("{6}", group7);
      // Every match is replaced with the template filled from the first match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5} and group 7 into {6}. Group 6 is skipped.
    /// </summary>
    public TranslatorResult ACLTranslate90(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // Group 7 feeds {6}, so group 6 may be empty without affecting the rule.
      string group7 = matche.Groups[7].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group7);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate90: groups 1 to 5 and 7 fill {1} to {6}, and group 6 is ignored.
    /// </summary>
    public TranslatorResult ACLTranslate91(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group7 = matche.Groups[7].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group7 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group7);
      // The converted text keeps everything outside the match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Fills seven placeholders: groups 1 to 5 go to {1} to {5}, and groups 7 and 8 go to {6} and
    /// {7}. Group 6 is skipped.
    /// </summary>
    public TranslatorResult ACLTranslate92(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group7 = matche.Groups[7].ToString();
      string group8 = matche.Groups[8].ToString();
      // All seven values must be non-empty. Group 8 must exist in the pattern, or it reads as
      // empty and the rule fails.
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group7 == "" || group8 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group7);
      // {7} is filled last, after six earlier literal replacements.
      h3c = h3c.Replace("{7}", group8);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. Every one is required.
    /// </summary>
    public TranslatorResult ACLTranslate93(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // No offset and no newline marker are applied.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate93: five consecutive groups into five placeholders.
    /// </summary>
    public TranslatorResult ACLTranslate94(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // Each match is replaced with the same filled template.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same five-group copy as ACLTranslate93, with all five values required.
    /// </summary>
    public TranslatorResult ACLTranslate95(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // The source command is returned untouched beside the converted text.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 6 into {1} to {6}. All must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate96(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // $-references in the template are still expanded by Regex.Replace after the placeholders
      // are filled.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate96: six consecutive required groups go into six placeholders.
    /// </summary>
    public TranslatorResult ACLTranslate97(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // Every match in the command is replaced.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same six-group copy as ACLTranslate96.
    /// </summary>
    public TranslatorResult ACLTranslate98(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // No newline marker is added to the source.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate96: groups 1 to 6 go to {1} to {6}, each required.
    /// </summary>
    public TranslatorResult ACLTranslate99(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || (group5 == "" || group6 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      h3c = h3c.Replace("{6}", group6);
      // Values come only from the first match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 2, 3, 5 and 6 into {1} to {5}. Group 4 is skipped, so {4} gets group 5 and
    /// {5} gets group 6.
    /// </summary>
    public TranslatorResult ACLTranslate100(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group5 = matche.Groups[5].ToString();
      string group6 = matche.Groups[6].ToString();
      // Group 4 is not checked, so it may be empty.
      if (group1 == "" || group2 == "" || (group3 == "" || group5 == "") || group6 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group5);
      h3c = h3c.Replace("{5}", group6);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 4 into {1} to {4}. All four are required.
    /// </summary>
    public TranslatorResult ACLTranslate101(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      // The whole match is replaced by the filled template.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}, each required.
    /// </summary>
    public TranslatorResult ACLTranslate102(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // The returned source carries no newline marker.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate102: five consecutive required groups.
    /// </summary>
    public TranslatorResult ACLTranslate103(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // Every match is replaced, each using the first match's values.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same as ACLTranslate101: groups 1 to 4 into {1} to {4}, all required.
    /// </summary>
    public TranslatorResult ACLTranslate104(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      // Text outside the match is kept as it was.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. Each must hold text.
    /// </summary>
    public TranslatorResult ACLTranslate105(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // Any unfilled placeholders in the template stay literal.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 and 3 into {1} and {2}. Group 2 is skipped, and both copied groups are
    /// required.
    /// </summary>
    public TranslatorResult ACLTranslate106(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      if (group1 == "" || group3 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      // No offset is applied and the source is not marked.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Same five-group copy as ACLTranslate102, with all five required.
    /// </summary>
    public TranslatorResult ACLTranslate107(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // The template is applied to each match of the pattern.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1, 3, 4 and 5 into {1} to {4}. Group 2 is skipped, so each later placeholder
    /// number is one below its group number.
    /// </summary>
    public TranslatorResult ACLTranslate108(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      // Group 2 is not checked and may be empty.
      if (group1 == "" || group3 == "" || (group4 == "" || group5 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group3);
      h3c = h3c.Replace("{3}", group4);
      h3c = h3c.Replace("{4}", group5);
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 4 into {1} to {4}, each required.
    /// </summary>
    public TranslatorResult ACLTranslate109(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == ""))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      // The source comes back unmarked.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Copies groups 1 to 5 into {1} to {5}. All five must be non-empty.
    /// </summary>
    public TranslatorResult ACLTranslate110(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      string group2 = matche.Groups[2].ToString();
      string group3 = matche.Groups[3].ToString();
      string group4 = matche.Groups[4].ToString();
      string group5 = matche.Groups[5].ToString();
      if (group1 == "" || group2 == "" || (group3 == "" || group4 == "") || group5 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1);
      h3c = h3c.Replace("{2}", group2);
      h3c = h3c.Replace("{3}", group3);
      h3c = h3c.Replace("{4}", group4);
      h3c = h3c.Replace("{5}", group5);
      // Each match is replaced using the values of the first match.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }

    /// <summary>
    /// Requires group 1 and copies it into {1} as text, the same as ACLTranslate35.
    /// </summary>
    public TranslatorResult ACLTranslate111(string cmd_Proto, string cisco, string h3c)
    {
      Regex regex = new Regex(cisco);
      Match matche = regex.Match(cmd_Proto);
      if (!regex.IsMatch(cmd_Proto))
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      string group1 = matche.Groups[1].ToString();
      if (group1 == "")
        return new TranslatorResult(false, cmd_Proto, cmd_Proto);
      h3c = h3c.Replace("{1}", group1.ToString());
      // The filled template replaces every match, and the source is returned without a newline
      // marker.
      string newValue = regex.Replace(cmd_Proto, h3c);
      return new TranslatorResult(true, cmd_Proto, newValue);
    }
  }
}
