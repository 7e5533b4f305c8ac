namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Используется для формирования таблиц в Jira. Применяется в таблицах Словарей
    /// </summary>
    public class JiraTableParam
    {
        /// <summary>
        /// В таблице базы данных, в которую нужно добавить признак отслеживания изменения даты последней записи.
        /// </summary>
        public string JiraTableName { get; set; }
        /// <summary>
        /// Какой записи таблицы, данные которой откорректированы. 
        /// </summary>
        public int JiraTableID { get; set; }
    }
}
