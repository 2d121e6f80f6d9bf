/*
 * Supplies three string keys, and each field's value matches its own name.
 */
namespace TalraLio.Client.Module.Devices.Model {
    public static class PromptParameterKeys {
        public static string Tasks = "Tasks";
        public static string IsOnBehalfOf = "IsOnBehalfOf";
        public static string SubmitTasks = "SubmitTasks";
    }
}
