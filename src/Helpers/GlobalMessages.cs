namespace WSForms
{
    public static class GlobalMessages
    {
        /// <summary>
        /// The local database files by type, as NativeService.getFileName and the callers of
        /// DeleteMasterDatabase number them.
        /// </summary>
        public enum DATABASE_TYPE
        {
            LAYOUT = 1,
            MASTER = 2,
            PROGRAM = 3
        }
    }
}
