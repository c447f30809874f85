/*
 * Builds the SQL text and table lists for the migration; nothing here runs a query. getTableList
 * picks a catalog query by database kind. cTableQuery gives whole-table INSERT ... SELECT
 * statements that read from the dzicube database on the same server.
 */
using System;

namespace InsMigrationV3
{
    public class useTableQuery
    {
        //마이그레이션 전체 대상테이블
        public string[] mAllTables = { "GKSNET_CARD", "GKSNET_CARD_BUY", "GKSNET_CARD_APPR", "GKSNET_CARD_BILL", "GKSNET_CARD_LIMIT", "GTRAN_EXEC_DTL", "GWELFARE_FD_CODE", "GMANUAL_INPUT", "GONLINE_INFO" };

        //대량건수 자동구문 미적용시 대상테이블 (cTableQuery 대상 4개 제외)
        public string[] mTables = { "GKSNET_CARD", "GKSNET_CARD_LIMIT", "GWELFARE_FD_CODE", "GMANUAL_INPUT", "GONLINE_INFO" };

        //접속 DB의 테이블명(t_name)과 건수(t_size) 조회쿼리
        public string getTableList(string _dbKind)
        {
            // Any kind other than exactly "M" or "P" yields an empty string. Both queries return
            // the columns t_name and t_size.
            if (_dbKind == "M")
            {
                // index_id 0 is a heap and 1 is a clustered index, so each table's rows are
                // counted once rather than once per index.
                return "SELECT t.name AS t_name, SUM(p.rows) AS t_size FROM sys.tables t INNER JOIN sys.partitions p ON t.object_id = p.object_id WHERE p.index_id IN (0, 1) GROUP BY t.name ORDER BY t.name";
            }
            else if (_dbKind == "P")
            {
                //통계정보는 입력직후 반영이 늦으므로 건수를 직접 센다
                return "SELECT table_name::text AS t_name, (xpath('/row/cnt/text()', query_to_xml(format('select count(*) as cnt from %I.%I', table_schema, table_name), false, true, '')))[1]::text::bigint AS t_size FROM information_schema.tables WHERE table_schema = current_schema() AND table_type = 'BASE TABLE' ORDER BY table_name";
            }

            return string.Empty;
        }

        //MS-SQL -> MS-SQL 테이블 전체이관 쿼리 (TYPE_DVCD는 CLASS값으로)
        public string cTableQuery(string _tableName)
        {
            // Upper-casing only the comparison lets "gtran_exec_dtl" match, while the SQL text
            // keeps the caller's spelling.
            string tableName = _tableName.ToUpper();

            if (tableName == "GKSNET_CARD_BUY" || tableName == "GKSNET_CARD_APPR" || tableName == "GKSNET_CARD_BILL")
            {
                // select *, CLASS yields every source column plus CLASS once more. The target must
                // therefore have one column more than the source, in the same order.
                return "insert into " + _tableName + " select *, CLASS from [dzicube].[dbo].[" + _tableName + "];";
            }
            else if (tableName == "GTRAN_EXEC_DTL")
            {
                return "insert into " + _tableName + " select * from [dzicube].[dbo].[" + _tableName + "];";
            }

            return string.Empty;
        }
    }
}
