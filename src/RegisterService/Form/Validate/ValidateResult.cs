/*
 * Collects validation messages; a result passes exactly when no error was added.
 */
using System.Collections.Generic;

namespace RegisterService.Form.Validate
{
    public class ValidateResult
    {
        public bool IsPass { get { return Errors.Count == 0; } }

        public List<string> Errors { get; } = new List<string>();
    }
}
