Survivor @ kyla.lvl
110
